// The menu: start, menu extras, sound options, credits, choosing a mode and the level map, with their rules.
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using Player;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    const string Levels = "Canvas/levelMap/scroll/levels/levelPick#";

    static void Scene(string name)
    {
        Play.Until(() => EngineHost.ActiveScene == name, 10);
        EngineHost.Frame();
    }

    static void OpenMap()
    {
        Play.Click("Canvas/btn_new_game");
        Play.Click("Canvas/choose_game_mode/btn_normal_mode");
        Play.Click("Canvas/choose_game_mode/btn_start");
    }

    // The loading screen with music, then the menu in English when the system language has no file.
    [Fact]
    public void Start()
    {
        CultureInfo culture = CultureInfo.CurrentUICulture;
        CultureInfo.CurrentUICulture = new CultureInfo("fr-FR");
        try
        {
            typeof(MultiLangauge).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            string path = Path.Combine(Path.GetTempPath(), "cups-tests", Path.GetRandomFileName());
            Directory.CreateDirectory(path);
            Host.Start(path);
            Play.Do("wait 1");
            Assert.True(Play.Active("Canvas/normalWindows"));
            Assert.True(Play.Find("SoundManager/music").GetComponent<AudioSource>().isPlaying);
            Play.Do("wait 1.5");
            Assert.Equal("mainMenu", EngineHost.ActiveScene);
            Assert.True(Play.Active("Canvas/btn_new_game"));
            Assert.True(Play.Find("SoundManager/music").GetComponent<AudioSource>().isPlaying);
            Assert.Equal("Round", MultiLangauge.Instance.Get("GameRound"));
        }
        finally
        {
            CultureInfo.CurrentUICulture = culture;
        }
    }

    // Escape opens the quit prompt and saves, cancel and exit; the web page and rate buttons open their addresses.
    [Fact]
    public void MenuExtras()
    {
        Play.Start();
        Play.Do("key escape");
        Assert.True(Play.Active("Canvas/quit_window"));
        Assert.True(AEDatabase.HasKey("playerProgress"));
        Play.Click("Canvas/quit_window/btn_cancel");
        Assert.False(Play.Active("Canvas/quit_window"));
        Assert.Contains("open url: http://www.gamestudio.example/", Play.Click("Canvas/btn_web_page"));
        Assert.Contains("open url: market://details?id=", Play.Click("Canvas/btn_rate"));
        Play.Do("key escape");
        Play.Click("Canvas/quit_window/btn_exit");
        Assert.True(EngineHost.QuitRequested);
    }

    // Sliders set the volumes in the menu and the game, both at zero mutes, the sound button toggles mute; the volumes are kept across starts.
    [Fact]
    public void SoundOptions()
    {
        Play.Start();
        SoundManager sound = SoundManager.Instance;
        Play.Click("Canvas/btn_sound_options");
        Play.Do("slider Canvas/startOptions/start/soundsSlider 0.4");
        Play.Do("slider Canvas/startOptions/start/musicSlider 0.8");
        Assert.Equal(0.4f, sound.sounds.volume, 3);
        Assert.Equal(0.2f, sound.music.volume, 3);
        Assert.False(sound.Muted);
        Play.Do("slider Canvas/startOptions/start/musicSlider 0");
        Assert.False(sound.Muted);
        Play.Do("slider Canvas/startOptions/start/soundsSlider 0");
        Assert.True(sound.Muted);
        Play.Click("Canvas/startOptions/btn_back");
        Assert.False(Play.Active("Canvas/startOptions"));

        Play.Level(0);
        const string options = "Canvas/Game/optionsWindow/";
        Play.Click("Canvas/Game/btn_options");
        Assert.Equal(0f, Time.timeScale);
        Play.Click(options + "start/btn_sounds");
        Play.Do("slider " + options + "sounds/soundsSlider 0.6");
        Assert.Equal(0.6f, sound.sounds.volume, 3);
        Assert.Equal(0.6f, GameData.Instance.soundsVolume, 3);
        Assert.False(sound.Muted);
        Play.Click(options + "sounds/btn_back");
        Play.Click(options + "start/btn_sound");
        Assert.True(sound.Muted);
        Assert.Equal(0f, sound.sounds.volume);
        Assert.Equal("sound_off", Play.Find(options + "start/btn_sound").GetComponent<Image>().sprite.name);
        Play.Click(options + "start/btn_sound");
        Assert.False(sound.Muted);
        Assert.Equal(0.6f, sound.sounds.volume, 3);
        Assert.Equal("sound_on", Play.Find(options + "start/btn_sound").GetComponent<Image>().sprite.name);

        Play.Do("quit");
        Play.Start(Play.DataPath);
        Assert.Equal(0.6f, SoundManager.Instance.sounds.volume, 3);
        Assert.Equal(0f, SoundManager.Instance.music.volume);
        Play.Click("Canvas/btn_sound_options");
        Assert.Equal(0.6f, Play.Find("Canvas/startOptions/start/soundsSlider").GetComponent<Slider>().value, 3);
    }

    // Credits open, scroll up by themselves, close, and open again from the top.
    [Fact]
    public void Credits()
    {
        Play.Start();
        Transform content = Play.Find("Canvas/credits/content").transform;
        Play.Click("Canvas/btn_credits");
        float top = content.localPosition.y;
        Play.Do("wait 2");
        Assert.True(content.localPosition.y > top + 100);
        Play.Click("Canvas/credits/btn_back");
        Assert.False(Play.Active("Canvas/credits"));
        Play.Click("Canvas/btn_credits");
        Assert.True(content.localPosition.y < top + 20);
    }

    // Normal opens the map, the shop goes there and back, challenge loads the game with a random difficulty, continue offers normal and plays the saved level by its rules.
    [Fact]
    public void ChooseAMode()
    {
        Play.Start();
        OpenMap();
        Assert.True(Play.Active("Canvas/levelMap/scroll"));
        Assert.False(Play.Active("Canvas/choose_game_mode"));
        Play.Click("Canvas/levelMap/btn_back");

        Play.Click("Canvas/btn_new_game");
        Play.Click("Canvas/choose_game_mode/btn_shop");
        Assert.Equal("shop", EngineHost.ActiveScene);
        Play.Click("Canvas/btn_back");
        Assert.True(Play.Active("Canvas/choose_game_mode"));

        GameData.Instance.difficultyLevel = DifficultyLevel.none;
        Play.Click("Canvas/choose_game_mode/btn_challenge_mode");
        Assert.False(Play.Active("Canvas/choose_game_mode/btn_shop"));
        Play.Click("Canvas/choose_game_mode/btn_start");
        Assert.True(Play.Active("Canvas/normalWindows"));
        // The wait ends on the frame the game loads; its scripts have started before the next command.
        Assert.Contains("scene gameScene", Play.Do("wait 2"));
        Assert.False(Play.Active("Canvas/Game/winWindow/window/buttons"));
        Assert.Equal(GameMode.challenge, GameData.Instance.gameMode);
        Assert.True(GameData.Instance.loadFromMenu);
        Assert.NotEqual(DifficultyLevel.none, GameData.Instance.difficultyLevel);

        GameData.Instance.currentLevel = 23;
        GameData.Instance.SavePlayerProgress();
        Play.Start(Play.DataPath);
        GameData.Instance.gameMode = GameMode.challenge;
        Play.Click("Canvas/btn_continue");
        Play.Click("Canvas/continue_window/btn_start");
        Assert.Equal("mainMenu", EngineHost.ActiveScene);
        Play.Click("Canvas/continue_window/btn_normal_mode");
        Play.Click("Canvas/continue_window/btn_start");
        Scene("gameScene");
        Assert.Equal(GameMode.normal, GameData.Instance.gameMode);
        Assert.Equal(DifficultyLevel.anteater, GameData.Instance.difficultyLevel);
        Assert.Equal(5, GameData.Instance.cupAmount);
    }

    // The map shows locks and stars, centres on the last level played; a pick moves the pointer and opens the popup; close, then play.
    [Fact]
    public void LevelMap()
    {
        Play.Start();
        GameData data = GameData.Instance;
        data.lastUnlockedLevel = 3;
        data.starsPerLevel[1] = 1;
        data.currentLevel = 2;
        OpenMap();
        Assert.Equal(540f, Play.Find(Levels + 2).transform.position.x, 0);
        Assert.True(Play.Active(Levels + "2/pointer/pointerHead"));
        Assert.Equal(Color.white, Play.Find(Levels + "1/stars/star#0").GetComponent<Image>().color);
        Assert.Equal(Color.black, Play.Find(Levels + "1/stars/star#1").GetComponent<Image>().color);
        Assert.False(Play.Active(Levels + "3/lockIcon"));
        Assert.True(Play.Active(Levels + "4/lockIcon"));

        Play.Click(Levels + 1);
        Play.Until(() => Play.Active("Canvas/levelMap/popup"), 5);
        Assert.True(Play.Active(Levels + "1/pointer/pointerHead"));
        Assert.True(Play.Active(Levels + "1/cup/pulsator"));
        Assert.False(Play.Active(Levels + "2/cup/pulsator"));
        Assert.Equal("Level 2", Play.Text("Canvas/levelMap/popup/levelText"));
        Play.Click("Canvas/levelMap/popup/btn_close");
        Assert.False(Play.Active("Canvas/levelMap/popup"));
        Assert.True(Play.Active("Canvas/levelMap/btn_back"));

        // A level tapped while another pick still moves the pointer can be picked again.
        Play.Do("wait 1");
        Play.Click(Levels + 0);
        Play.Click(Levels + 3);
        Play.Do("wait 2");
        Play.Click("Canvas/levelMap/popup/btn_close");
        Play.Do("wait 1");
        Play.Click(Levels + 0);
        Play.Until(() => Play.Active("Canvas/levelMap/popup"), 5);
        Assert.Equal("Level 1", Play.Text("Canvas/levelMap/popup/levelText"));
        Play.Click("Canvas/levelMap/popup/btn_play");
        Scene("gameScene");
        Assert.Equal(0, data.currentLevel);
        Assert.Equal(GameMode.normal, data.gameMode);
    }

    // Rule: a locked level refuses the tap and opens nothing.
    [Fact]
    public void ALockedLevelIsRefused()
    {
        Play.Start();
        OpenMap();
        Assert.Contains("refused", Play.Do("click " + Levels + 1));
        Play.Do("wait 1");
        Assert.False(Play.Active("Canvas/levelMap/popup"));
        Assert.Equal(0, GameData.Instance.currentLevel);
    }

    // Rule: once the daily challenge is played it is closed for the rest of the day, and open on another day.
    [Fact]
    public void TheDailyChallengeClosesForTheDayOncePlayed()
    {
        Play.Start();
        Play.Click("Canvas/btn_new_game");
        Play.Click("Canvas/choose_game_mode/btn_daily_mode");
        Play.Click("Canvas/choose_game_mode/btn_start");
        Assert.True(Play.Active("Canvas/dailyWindow"));
        Scene("gameScene");
        Play.Do("wait 3");
        Play.Click("Canvas/Game/challengeWindow/infoWindow/btn_start");
        Play.Do("key escape");
        Play.Click("Canvas/Game/optionsWindow/start/btn_main_menu");
        Scene("mainMenu");
        Assert.Contains("not interactable", Play.Do("click Canvas/choose_game_mode/btn_daily_mode"));

        Play.Click("Canvas/choose_game_mode/btn_back");
        AEDatabase.SetInt("oldDay", (DateTime.Today.AddMonths(-1) - DateTime.MinValue).Days);
        Play.Click("Canvas/btn_new_game");
        Play.Click("Canvas/choose_game_mode/btn_daily_mode");
        Assert.True(Play.Active("Canvas/choose_game_mode/btn_daily_mode_selected"));
    }

    // Rule: the rate prompt needs 3 launches and 900 s of play, and shows once.
    [Fact]
    public void TheRatePromptNeedsLaunchesAndPlayTimeAndShowsOnce()
    {
        Play.Start();
        GameData data = GameData.Instance;
        const string prompt = "Canvas/RateWindow(Clone)";
        (int, float)[] notYet = { (3, 899f), (2, 900f) };
        foreach ((int launches, float time) in notYet)
        {
            data.gameLaunchCounter = launches;
            data.timeSpendInGame = time;
            OpenMap();
            Play.Click("Canvas/levelMap/btn_back");
            Assert.False(Play.Active(prompt));
        }
        data.gameLaunchCounter = 3;
        OpenMap();
        Play.Click("Canvas/levelMap/btn_back");
        Assert.True(Play.Active(prompt));
        Play.Click(prompt + "/btn_close");
        OpenMap();
        Play.Click("Canvas/levelMap/btn_back");
        Assert.Null(EngineHost.Find(prompt + "#1"));
        Assert.False(Play.Active(prompt));
    }
}
