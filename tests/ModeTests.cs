// The modes and the extras of a game: grand and daily challenges, the slow-motion boost, the bonus bubble, pause, the master's answer.
using System;
using System.Globalization;
using System.Linq;
using Player;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ModeTests
{
    const string G = "Canvas/Game/";
    const string Window = G + "winWindow/window/";

    /// <summary>
    /// Opens the given mode from the menu and sets the difficulty between choosing the mode and
    /// pressing start. It then waits up to 20 s for the challenge info window and starts the round.
    /// </summary>
    static void Challenge(string mode)
    {
        Play.Start();
        Play.Click("Canvas/btn_new_game");
        Play.Click("Canvas/choose_game_mode/" + mode);
        GameData.Instance.difficultyLevel = DifficultyLevel.monkey;
        Play.Click("Canvas/choose_game_mode/btn_start");
        Play.Until(() => Play.Active(G + "challengeWindow/infoWindow/btn_start"), 20);
        Play.Click(G + "challengeWindow/infoWindow/btn_start");
    }

    /// <summary>
    /// Plays ten mixes. For each it waits for the cups to open, records that mix's horizontal move
    /// time and optionally waits before finding the items. The invariant culture keeps 1.2 as "1.2"
    /// in the command on any system. It ends once the result window is up.
    /// </summary>
    static float[] FindAll(float delay)
    {
        float[] moveTimes = new float[10];
        for (int mix = 0; mix < 10; mix++)
        {
            Play.UntilCupsOpen();
            moveTimes[mix] = GameData.Instance.moveTimeHorizontaly;
            if (delay > 0)
                Play.Do("wait " + delay.ToString(CultureInfo.InvariantCulture));
            Play.FindItems();
        }
        Play.UntilWindow();
        return moveTimes;
    }

    /// <summary>
    /// The deadline uses real time because several steps set Time.timeScale to 0, and
    /// realtimeSinceStartup keeps running then. The step runs only while done() is false.
    /// </summary>
    static void Loop(Func<bool> done, Action step, float seconds)
    {
        float end = Time.realtimeSinceStartup + seconds;
        while (!done())
        {
            Assert.True(Time.realtimeSinceStartup < end, "timed out");
            step();
        }
    }

    static void AssertWindow(int score, int gold)
    {
        Assert.Equal("Score " + score, Play.Text(Window + "score/text"));
        Assert.Equal("Gold " + gold, Play.Text(Window + "gold/text"));
    }

    /// <summary>
    /// Plays level 0 until the bonus bubble appears, for up to 600 s. Each step presses next once
    /// the win window's buttons accept input. Otherwise it taps the cup holding the item for the
    /// current click while the cups are open, or else advances one frame.
    /// </summary>
    static GameObject Bubble(string item)
    {
        Play.Start();
        Play.Level(0);
        GameObject bubble = Play.Game.bonus_bubble.gameObject;
        Loop(() => bubble.activeSelf, () =>
        {
            if (Play.Active(Window + "buttons/btn_next") && Play.Game.winWindow.buttons.interactable)
                Play.Click(Window + "buttons/btn_next");
            else if (Play.CupsOpen())
                Play.TapCup(GameData.Instance.cupsWithItem[GameData.Instance.clickCounter]);
            else
                EngineHost.Frame();
        }, 600);
        Reroll(bubble, item);
        return bubble;
    }

    /// <summary>
    /// Switches the bubble off and on until the wanted item's child is active, at most 100 times.
    /// If it never shows, the bubble keeps whatever item it last had.
    /// </summary>
    static void Reroll(GameObject bubble, string item)
    {
        for (int i = 0; i < 100 && !Play.Active(G + "topLeft/bonus_bubble/" + item); i++)
        {
            bubble.SetActive(false);
            bubble.SetActive(true);
        }
    }

    [Fact] // 11: the grand challenge, faster after each success, scored by speed; bests kept; next to the shop
    public void GrandChallenge()
    {
        Challenge("btn_challenge_mode");
        Assert.False(Play.Active(G + "btn_slowMo"));
        Assert.False(Play.Active(G + "boosterDescription"));
        float[] moveTimes = FindAll(0);
        // Move times must shrink after the first, fifth and later successes, so each success
        // speeds up the mix.
        Assert.True(moveTimes[1] < moveTimes[0] && moveTimes[5] < moveTimes[4] && moveTimes[9] < moveTimes[5]);
        AssertWindow(2175, 100);
        Assert.True(Play.Active(Window + "stars/star_2"));
        Assert.Equal(2175, GameData.Instance.grandChallengeScores);
        Assert.Equal(100, GameData.Instance.grandChallengeMoney);
        Assert.Equal(100, GameData.Instance.moneyAmount);

        Play.Click(Window + "buttons/btn_next");
        Assert.Equal("shop", EngineHost.ActiveScene);
    }

    [Fact] // 11 rule: a run pays only what beats the bests; slower clicks score less; a lower run pays nothing and keeps the bests
    public void GrandChallengePaysOnlyAboveItsBests()
    {
        Challenge("btn_challenge_mode");
        // The best gold of an earlier capybara run with one success: the 15 paid do not split over the ten coins.
        GameData.Instance.grandChallengeMoney = 15;
        Play.Round(3);
        AssertWindow(495, 15);
        // The earlier best of 15 plus the 15 paid now gives a best gold of 30.
        Assert.Equal(30, GameData.Instance.grandChallengeMoney);

        Play.Click(Window + "buttons/btn_repeat");
        FindAll(1.2f);
        // This run pays only what beats the bests: 1810 − 495 = 1315 score and 100 − 30 = 70 gold.
        // The waits of 1.2 s before each find lower the score from the 2175 of the fastest run.
        AssertWindow(1810 - 495, 100 - 30);
        Assert.Equal(1810, GameData.Instance.grandChallengeScores);
        Assert.Equal(100, GameData.Instance.grandChallengeMoney);

        Play.Click(Window + "buttons/btn_repeat");
        Play.Round(0);
        AssertWindow(0, 0);
        Assert.Equal(1810, GameData.Instance.grandChallengeScores);
        Assert.Equal(100, GameData.Instance.grandChallengeMoney);
        // Money adds up the payouts: 15 from the first run, plus 70 from the second, plus 0 now,
        // which is 85.
        Assert.Equal(85, GameData.Instance.moneyAmount);
    }

    [Fact] // 12: the daily challenge, one timer for the game, gold per success, then the window
    public void DailyChallenge()
    {
        Challenge("btn_daily_mode");
        WindowWin window = Play.Game.winWindow;
        float lastLeft = float.MaxValue;
        // Taps the first item's cup each time the cups open, and checks that the shared timer has
        // dropped since the previous tap. This goes on until the window's level element shows.
        Loop(() => window.level.gameObject.activeInHierarchy, () =>
        {
            if (Play.CupsOpen())
            {
                Assert.True(GameData.Instance.timeLeftToClick < lastLeft);
                lastLeft = GameData.Instance.timeLeftToClick;
                Play.TapCup(GameData.Instance.cupsWithItem[0]);
            }
            EngineHost.Frame();
        }, 600);
        Play.UntilWindow();

        int found = GameData.Instance.successfulSamples;
        Assert.True(found >= 3);
        // One 60 s timer covers the whole game, and each success is worth 10 gold.
        Assert.Equal(60f, Play.Game.timer.maxValue);
        Assert.Equal("Gold " + 10 * found, Play.Text(Window + "gold/text"));
        Assert.Equal(10 * found, GameData.Instance.moneyAmount);
        Assert.True(Play.Active(Window + "stars/star_2"));
    }

    [Fact] // 13: slow motion, a short press slows this mix with the slow sound; a long press describes and pauses until released
    public void SlowMotionBoost()
    {
        Play.Start();
        // Two charges. A short press uses one, leaving 1, and triples the horizontal move
        // multiplier for this mix.
        GameData.Instance.slowMoValue = 2;
        Play.Level(0);
        CupsMixer mixer = Play.Game.mixer;
        Play.Until(() => mixer.normalAudio.isPlaying, 10);
        Play.Do("down " + G + "btn_slowMo");
        Play.Do("up " + G + "btn_slowMo");
        Assert.Equal(1, GameData.Instance.slowMoValue);
        Assert.Equal("1", Play.Text(G + "btn_slowMo/boost_value"));
        Assert.Equal(3, GameData.Instance.moveHorizontalyMultiplier);
        Assert.True(mixer.slowAudio.volume > 0 && mixer.normalAudio.volume == 0);
        Assert.False(Play.Game.btn_slowMo.interactable);

        Play.FindItems();
        // The next mix runs at the normal multiplier again.
        Assert.Equal(1, GameData.Instance.moveHorizontalyMultiplier);
        Play.Until(() => mixer.normalAudio.isPlaying, 10);
        Play.Do("down " + G + "btn_slowMo");
        // After holding the button for 1 s the description shows. By 3 s time is stopped until the
        // button is released, and the long press uses no charge.
        Play.Do("wait 1");
        Assert.Equal(MultiLangauge.Instance.Get("BoostSlowMoDescription"), Play.Text(G + "boosterDescription/description"));
        Play.Do("wait 2");
        Assert.Equal(0f, Time.timeScale);
        Play.Do("up " + G + "btn_slowMo");
        Assert.False(Play.Active(G + "boosterDescription"));
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(1, GameData.Instance.slowMoValue);
    }

    [Fact] // 13 rule: without charges a short press changes nothing; a long press shows the shop hint and pauses until released
    public void SlowMotionWithoutCharges()
    {
        Play.Start();
        GameData.Instance.slowMoValue = 0;
        Play.Level(0);
        CupsMixer mixer = Play.Game.mixer;
        Play.Until(() => mixer.normalAudio.isPlaying, 10);
        // A click is refused while the button is not interactable, but raw down and up events
        // still reach it.
        Assert.Contains("refused " + G + "btn_slowMo: not interactable", Play.Do("click " + G + "btn_slowMo"));
        Play.Do("down " + G + "btn_slowMo");
        Play.Do("up " + G + "btn_slowMo");
        Play.Do("wait 0.2");
        Assert.Equal(0, GameData.Instance.slowMoValue);
        Assert.Equal(1, GameData.Instance.moveHorizontalyMultiplier);
        Assert.True(mixer.normalAudio.volume > 0);
        Assert.False(Play.Active(G + "boosterDescription"));

        Play.Do("down " + G + "btn_slowMo");
        Play.Do("wait 1");
        Assert.Equal(MultiLangauge.Instance.Get("BuyBoostInShop"), Play.Text(G + "boosterDescription/description"));
        Assert.Equal(0f, Time.timeScale);
        Play.Do("up " + G + "btn_slowMo");
        Assert.False(Play.Active(G + "boosterDescription"));
        Assert.Equal(1f, Time.timeScale);

        // A short press without charges is not kept: a charge won later waits for its own press.
        Play.Do("down " + G + "btn_slowMo");
        Play.Do("up " + G + "btn_slowMo");
        GameData.Instance.slowMoValue = 1;
        // The button becomes interactable again within 30 s. The extra 0.2 s shows that the
        // earlier press does not spend the new charge.
        Play.Until(() => Play.Game.btn_slowMo.interactable, 30);
        Play.Do("wait 0.2");
        Assert.Equal(1, GameData.Instance.slowMoValue);
    }

    [Fact] // 14: after enough successes the bonus bubble floats; tapping a coin bubble gives gold
    public void BonusBubble()
    {
        GameObject bubble = Bubble("coin");
        int money = GameData.Instance.moneyAmount;
        Play.Click(G + "topLeft/bonus_bubble");
        Play.Until(() => GameData.Instance.moneyAmount != money, 3);
        int gain = GameData.Instance.moneyAmount - money;
        // Coin gold ranges from 50 to 290 in steps of 10, and the top-left counter shows the new
        // total.
        Assert.True(gain >= 50 && gain <= 290 && gain % 10 == 0);
        Assert.Equal(GameData.Instance.moneyAmount.ToString(), Play.Text(G + "topLeft/gold/goldValue"));
        Assert.False(bubble.activeSelf);
    }

    [Fact] // 14 rule: the bomb freezes the game until the cups settle; the slow-motion bubble gives a charge
    public void BombFreezesTheGameUntilTheCupsSettle()
    {
        GameObject bubble = Bubble("bomb");
        Play.Click(G + "topLeft/bonus_bubble");
        // The bomb stops time. While it lasts, front items holds one CupHolder per cup.
        Play.Until(() => Time.timeScale == 0, 2);
        Transform front = Play.Game.frontItems;
        Assert.Equal(GameData.Instance.cupAmount, front.GetComponentsInChildren<CupHolder>().Length);
        float played = GameData.Instance.timeSpendInGame;
        Play.Do("wait 0.3");
        // Time spent in game does not advance during the freeze.
        Assert.Equal(played, GameData.Instance.timeSpendInGame);

        Play.Until(() => Time.timeScale == 1, 3);
        // Once time runs again the holders are gone and every cup is back at anchored position
        // zero.
        Assert.Empty(front.GetComponentsInChildren<CupHolder>());
        foreach (Cup cup in Play.Game.cupsToShow.GetComponentsInChildren<Cup>())
            Assert.Equal(Vector2.zero, cup.CupRectTrans.anchoredPosition);
        Play.FindItems();

        int charges = GameData.Instance.slowMoValue;
        Reroll(bubble, "slow_mo");
        Play.Click(G + "topLeft/bonus_bubble");
        Play.Until(() => GameData.Instance.slowMoValue == charges + 1, 3);
        Assert.Equal((charges + 1).ToString(), Play.Text(G + "btn_slowMo/boost_value"));
    }

    [Fact] // 15: Escape or the app pausing opens the options and stops time; back resumes; home goes to the level map
    public void Pause()
    {
        Play.Start();
        Play.Level(0);
        Play.UntilCupsOpen();
        Play.Do("key escape");
        Assert.True(Play.Active(G + "optionsWindow/start"));
        // Time left to click stays frozen while the options are open, and runs again after back.
        float left = GameData.Instance.timeLeftToClick;
        Play.Do("wait 2");
        Assert.Equal(left, GameData.Instance.timeLeftToClick);

        Play.Click(G + "optionsWindow/start/btn_back");
        Assert.False(Play.Active(G + "optionsWindow"));
        Play.Do("wait 1");
        Assert.True(GameData.Instance.timeLeftToClick < left);

        // The app-pause command opens the same options. In normal mode the home button shows the
        // level-map sprite and leads to the map.
        Play.Do("pause");
        Assert.True(Play.Active(G + "optionsWindow/start"));
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal("home_levels", HomeSprite());
        Play.Click(G + "optionsWindow/start/btn_main_menu");
        Play.Until(() => EngineHost.ActiveScene == "mainMenu", 10);
        EngineHost.Frame();
        Assert.True(Play.Active("Canvas/levelMap/scroll"));
    }

    static string HomeSprite() => Play.Find(G + "optionsWindow/start/btn_main_menu").GetComponent<Image>().sprite.name;

    [Fact] // 15 rule: home from the pause leads to the menu in the grand challenge and to the modes in the daily one
    public void PauseHomeFollowsTheMode()
    {
        foreach (string mode in new[] { "btn_challenge_mode", "btn_daily_mode" })
        {
            Challenge(mode);
            Play.UntilCupsOpen();
            Play.Do("key escape");
            Assert.Equal("home_menu", HomeSprite());
            Play.Click(G + "optionsWindow/start/btn_main_menu");
            Play.Until(() => EngineHost.ActiveScene == "mainMenu", 10);
            EngineHost.Frame();
            Assert.False(Play.Active("Canvas/levelMap/scroll"));
            // In the daily challenge, home reopens the mode chooser. In the grand challenge it
            // leaves the plain menu.
            Assert.Equal(mode == "btn_daily_mode", Play.Active("Canvas/choose_game_mode"));
        }
    }

    [Fact] // 16: tapping the master shows a random two-line answer for 3 s, not the same one twice running
    public void MasterAnswer()
    {
        Play.Start();
        Play.Level(0);
        // Each answer entry holds both lines joined by "|", matching how the two shown texts are
        // combined below.
        string[] answers = Enumerable.Range(1, 5).Select(i => MultiLangauge.Instance.Get("MasterAnswer" + i)).ToArray();
        Play.Click(G + "masterSpot");
        string first = Play.Text(G + "masterAnswer/text1") + "|" + Play.Text(G + "masterAnswer/text2");
        Assert.Contains(first, answers);
        // The answer is still shown at 2.8 s and gone by 3.2 s.
        Play.Do("wait 2.8");
        Assert.True(Play.Active(G + "masterAnswer"));
        Play.Do("wait 0.4");
        Assert.False(Play.Active(G + "masterAnswer"));

        Play.Click(G + "masterSpot");
        string second = Play.Text(G + "masterAnswer/text1") + "|" + Play.Text(G + "masterAnswer/text2");
        Assert.Contains(second, answers);
        // The second answer must differ from the first.
        Assert.NotEqual(first, second);
    }
}
