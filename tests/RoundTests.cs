// Rounds through the host: wrong cups, harder levels, the round's window, challenge levels and the game's end.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RoundTests
{
    const string Win = "Canvas/Game/winWindow/window/";

    static GameData Data { get { return GameData.Instance; } }

    static bool Shown(RectTransform item)
    {
        return item.GetComponentInChildren<Image>().enabled;
    }

    static void StartAt(int level)
    {
        Play.Start();
        Data.lastUnlockedLevel = level;
        Play.Level(level);
    }

    static void TapExpectingWrong(RectTransform cup)
    {
        RectTransform item = Data.cupsWithItem[0].GetComponentInChildren<Item>().transform as RectTransform;
        int sample = Data.currentSample;
        Play.TapCup(cup);
        Play.Until(() => Shown(item), 10);
        Play.Until(() => Data.currentSample == sample + 1, 20);
        Assert.Equal(0, Data.successfulSamples);
    }

    static int Stars()
    {
        int n = 0;
        for (int i = 0; i < 3; i++)
            if (Play.Active(Win + "stars/star_" + i))
                n++;
        return n;
    }

    static void StartChallenge()
    {
        Play.Until(() => Play.Active("Canvas/Game/challengeWindow/window"), 5);
        Play.Until(() => Play.Active("Canvas/Game/challengeWindow/infoWindow/btn_start"), 5);
        Assert.Equal(0, Data.currentSample);
        Play.Click("Canvas/Game/challengeWindow/infoWindow/btn_start");
    }

    // A wrong cup shows where the item was, counts nothing and the next mix starts.
    [Fact]
    public void ANormalRound()
    {
        StartAt(0);
        Play.UntilCupsOpen();
        Assert.Equal("Round 1/10", Play.Text("Canvas/Game/topLeft/rounds"));
        TapExpectingWrong(Play.EmptyCup());
        Assert.Equal("Round 2/10", Play.Text("Canvas/Game/topLeft/rounds"));
    }

    // With three cups the same pair is not swapped a fourth time running.
    [Fact]
    public void ThreeCupsDoNotSwapTheSamePairFourTimesRunning()
    {
        StartAt(6);
        Play.UntilCupsOpen();
        Assert.Equal(3, Data.cupAmount);
        Data.isTiming = false; // the cups wait for a tap while the test mixes
        CupsMixer mixer = Play.Game.mixer;
        FieldInfo last = typeof(CupsMixer).GetField("lastChildren", BindingFlags.NonPublic | BindingFlags.Instance);
        mixer.StartCoroutine(mixer.MixCups(Data.cupsToShow, 400));
        RectTransform[] pair = new RectTransform[0];
        int run = 0;
        Play.Until(() =>
        {
            RectTransform[] previous = (RectTransform[])last.GetValue(mixer);
            if (previous != pair && previous.Length == 2)
            {
                run = pair.Length == 2 && previous.Contains(pair[0]) && previous.Contains(pair[1]) ? run + 1 : 1;
                pair = previous;
                Assert.True(run <= 3, "the same pair four times running");
            }
            return Data.isTiming;
        }, 400);
    }

    // An anteater level deals two items and a fake one in another cup; finding both counts once.
    [Fact]
    public void HarderLevels()
    {
        StartAt(22);
        Play.UntilCupsOpen();
        Assert.Equal(2, Data.cupsWithItem.Length);
        Assert.NotNull(Data.cupWithFakeItem);
        Assert.True(Data.cupWithFakeItem.GetComponentInChildren<Item>().fakeItem);
        Assert.DoesNotContain(Data.cupsWithItem, cup => cup == Data.cupWithFakeItem);
        Play.FindItems();
        Play.Until(() => Data.currentSample == 2, 20);
        Assert.Equal(1, Data.successfulSamples);
    }

    // With two items and a fake one, the fake item's cup and the same item cup tapped twice are wrong.
    [Fact]
    public void FakeItemAndSameCupTwiceCountAsWrong()
    {
        StartAt(22);
        Play.UntilCupsOpen();
        TapExpectingWrong(Data.cupWithFakeItem);
        Play.UntilCupsOpen();
        Play.TapCup(Data.cupsWithItem[0]);
        Play.UntilCupsOpen();
        TapExpectingWrong(Data.cupsWithItem[0]);
    }

    // Stars and gold by successes, never lower, gold only above the best; unlock, save, repeat, next, shop.
    [Fact]
    public void TheRoundsWindow()
    {
        Play.Start();
        Play.Level(0);
        Play.Round(8);
        Assert.Equal(2, Stars());
        Assert.Equal("Gold 80", Play.Text(Win + "gold/text"));
        Assert.Equal(80, Data.moneyAmount);
        Assert.Equal(1, Data.lastUnlockedLevel);
        SaveData saved = SaveData.FromBytes(Convert.FromBase64String(AEDatabase.GetString("playerProgress")));
        Assert.Equal(2, saved.starsPerLevel[0]);
        Assert.Equal(80, saved.moneyAmount);

        Play.Click(Win + "buttons/btn_repeat");
        Play.Round(6);
        Assert.Equal(2, Stars());
        Assert.Equal(2, Data.starsPerLevel[0]);
        Assert.Equal("Gold 0", Play.Text(Win + "gold/text"));
        Assert.Equal(80, Data.moneyAmount);

        Play.Click(Win + "buttons/btn_next");
        Play.UntilCupsOpen();
        Assert.Equal(1, Data.currentLevel);
        Assert.False(Play.Active(Win + "level"));
        Play.Round();
        Play.Click(Win + "btn_shop");
        Play.Until(() => EngineHost.ActiveScene == "shop", 10);
    }

    // Time running out shows the items, then the window with no stars; home opens the map.
    [Fact]
    public void ARoundLostByTime()
    {
        StartAt(0);
        Play.UntilCupsOpen();
        RectTransform item = Data.cupsWithItem[0].GetComponentInChildren<Item>().transform as RectTransform;
        Play.Until(() => Shown(item), 15);
        Assert.False(Play.Active(Win + "level"));
        Play.UntilWindow();
        Assert.Equal(0, Stars());
        Assert.Equal(0, Data.starsPerLevel[0]);
        Assert.Equal(0, Data.lastUnlockedLevel);
        Assert.False(Play.Find(Win + "buttons/btn_next").GetComponent<Button>().interactable);
        Play.Click(Win + "buttons/btn_home");
        Play.Until(() => EngineHost.ActiveScene == "mainMenu" && Play.Active("Canvas/levelMap/scroll"), 10);
    }

    // The prompt, then the challenge; completing it gives 3 stars and opens the next stage.
    [Fact]
    public void AChallengeLevelAtAStagesEnd()
    {
        StartAt(10);
        StartChallenge();
        Play.Round();
        Assert.Equal(3, Stars());
        Assert.Equal(3, Data.starsPerLevel[10]);
        Assert.Equal(11, Data.lastUnlockedLevel);
        Play.Click(Win + "buttons/btn_next");
        Play.UntilCupsOpen();
        Assert.Equal(11, Data.currentLevel);
        Assert.Equal(GameMode.normal, Data.gameMode);
        Assert.Equal(DifficultyLevel.capybara, Data.difficultyLevel);
    }

    // After the last level's challenge, next shows the completion window with the gold; home goes to the menu.
    [Fact]
    public void GameCompleted()
    {
        StartAt(32);
        StartChallenge();
        Play.Round();
        Play.Click(Win + "buttons/btn_next");
        Play.Until(() => Play.Active("Canvas/Game/winGameWindow"), 5);
        Assert.Equal(Data.moneyAmount.ToString(), Play.Text("Canvas/Game/winGameWindow/totalGold"));
        Assert.True(Data.moneyAmount > 0);
        Play.Click("Canvas/Game/winGameWindow/btn_home");
        Play.Until(() => EngineHost.ActiveScene == "mainMenu", 10);
        Play.Do("wait 1");
        Assert.True(Data.gameFinished);
        Assert.True(Play.Active("Canvas/btn_new_game"));
        Assert.False(Play.Active("Canvas/levelMap/scroll"));
    }
}
