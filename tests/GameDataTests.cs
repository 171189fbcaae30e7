// Tests of GameData: the level rules the game rests on and the saved progress.
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class GameDataTests
{
    /// <summary>
    /// Resets the engine and points saving at a new empty folder, so GameData.Instance is built
    /// without saved progress; tests that read progress back keep this folder and reset again with
    /// it.
    /// </summary>
    static GameData Fresh()
    {
        EngineHost.Reset();
        EngineHost.PersistentDataPath = Play.NewFolder();
        return GameData.Instance;
    }

    [Fact]
    public void StagesEndInChallengeLevelsOfRisingDifficulty()
    {
        GameData data = Fresh();
        for (int level = 0; level <= data.maxLevel; level++)
        {
            // Only levels 10, 21 and 32 are challenges, and each is the last level of its
            // difficulty: level 10 is still monkey and 11 already capybara, 21 capybara and 22
            // anteater.
            Assert.Equal(level == 10 || level == 21 || level == 32, data.IsChallengeLevel(level));
        }
        Assert.Equal(DifficultyLevel.monkey, data.LevelDifficulty(10));
        Assert.Equal(DifficultyLevel.capybara, data.LevelDifficulty(11));
        Assert.Equal(DifficultyLevel.capybara, data.LevelDifficulty(21));
        Assert.Equal(DifficultyLevel.anteater, data.LevelDifficulty(22));
    }

    [Fact]
    public void RoundsGrowHarderWithLevelAndKeepCupsForEveryItem()
    {
        GameData data = Fresh();
        int lastCups = 0, lastMoves = 0;
        float lastTime = float.MaxValue;
        for (int level = 0; level <= data.maxLevel; level++)
        {
            data.currentLevel = level;
            // This test sets loadFromMenu to false; the speed test below sets it to true for a
            // challenge.
            data.loadFromMenu = false;
            data.SetInitialAmounts(data.LevelDifficulty(level), data.IsChallengeLevel(level) ? GameMode.challenge : GameMode.normal);
            Assert.InRange(data.cupAmount, 2, 7);
            Assert.InRange(data.itemsUnderCupsNumber, 1, 2);
            bool fake = data.difficultyLevel == DifficultyLevel.anteater;
            Assert.True(data.cupAmount >= data.itemsUnderCupsNumber + (fake ? 2 : 1));
            Assert.True(data.cupAmount >= lastCups && data.mixingMoves >= lastMoves && data.moveTimeHorizontaly <= lastTime);
            Assert.True(data.samplesToWin1Star <= data.samplesToWin2Star && data.samplesToWin2Star <= data.samplesToWin3Star && data.samplesToWin3Star <= data.maxSamples);
            Assert.True(data.moneyRound * data.numberOfRounds >= 10);
            lastCups = data.cupAmount; lastMoves = data.mixingMoves; lastTime = data.moveTimeHorizontaly;
        }
        // Level 0 on monkey hides one item, and the level before the last on anteater hides two.
        data.currentLevel = 0;
        data.SetInitialAmounts(DifficultyLevel.monkey, GameMode.normal);
        Assert.Equal(1, data.itemsUnderCupsNumber);
        data.currentLevel = data.maxLevel - 1;
        data.SetInitialAmounts(DifficultyLevel.anteater, GameMode.normal);
        Assert.Equal(2, data.itemsUnderCupsNumber);

        // A daily game with more than 3 cups hides the fake item as well.
        data.SetInitialAmounts(DifficultyLevel.capybara, GameMode.daily);
        Assert.True(data.cupAmount > 3 && data.cupAmount >= data.itemsUnderCupsNumber + 2);
        // Gives the data a cup marked as holding the fake item; SetCupsAmount must clear that
        // mark, even though this daily game still hides a fake item.
        data.cupWithFakeItem = new GameObject("cup", typeof(RectTransform)).GetComponent<RectTransform>();
        data.SetCupsAmount();
        Assert.Null(data.cupWithFakeItem);
    }

    [Fact]
    public void SpeedStepsRunFromSlowToFastAndChallengesSpeedUpToTheMinimum()
    {
        GameData data = Fresh();
        int last = 0;
        // The time falls from 0.7 in steps of 0.01 to just above 0.05; the step must stay in 1..6
        // and never fall as the cups get faster, and it must reach 6 by the end.
        for (float time = 0.7f; time > 0.05f; time -= 0.01f)
        {
            data.moveTimeHorizontaly = time;
            int step = data.MovingCupSpeedStep();
            Assert.InRange(step, last == 0 ? 1 : last, 6);
            last = step;
        }
        data.moveTimeHorizontaly = 0.6f;
        Assert.Equal(1, data.MovingCupSpeedStep());
        Assert.Equal(6, last);

        data.loadFromMenu = true;
        data.SetInitialAmounts(DifficultyLevel.capybara, GameMode.challenge);
        // A challenge started from the menu must begin slower than the minimum and have a positive
        // step, so its rounds have room to speed up towards that minimum.
        Assert.True(data.moveTimeHorizontaly > data.minMoveTimeHorizontaly && data.MoveTimeIncreaseStep > 0);
    }

    [Fact]
    public void UnlockingNeverPassesTheLastLevelNorGoesBack()
    {
        GameData data = Fresh();
        data.currentLevel = 3;
        // Finishing level 3 unlocks level 4; finishing level 1 afterwards must not lower it, and
        // finishing maxLevel keeps the unlock at maxLevel.
        data.IncreaseLastUnlockedLevel();
        Assert.Equal(4, data.lastUnlockedLevel);
        data.currentLevel = 1;
        data.IncreaseLastUnlockedLevel();
        Assert.Equal(4, data.lastUnlockedLevel);
        data.currentLevel = data.maxLevel;
        data.IncreaseLastUnlockedLevel();
        Assert.Equal(data.maxLevel, data.lastUnlockedLevel);
    }

    [Fact]
    public void PaidGoldRaisesTheLevelsBestOnlyInLevelGames()
    {
        GameData data = Fresh();
        data.currentLevel = 2;
        data.gameMode = GameMode.normal;
        data.moneyTmp = 30;
        // In a normal game 30 gold goes to the account and becomes level 2's best; the challenge
        // after it adds 50, giving 80, but leaves that best at 30.
        data.AddMoneyAndScoresToAccount();
        Assert.Equal(30, data.moneyAmount);
        Assert.Equal(30, data.topGoldPerLevel[2]);

        data.gameMode = GameMode.challenge;
        data.loadFromMenu = true;
        data.moneyTmp = 50;
        data.AddMoneyAndScoresToAccount();
        Assert.Equal(80, data.moneyAmount);
        Assert.Equal(30, data.topGoldPerLevel[2]);
    }

    [Fact]
    public void ProgressIsReadBackByANewInstanceAndCountsLaunches()
    {
        GameData data = Fresh();
        string path = EngineHost.PersistentDataPath;
        // On the first launch the counter is 1 and only the default cup cup_0 is owned.
        Assert.Equal(1, data.gameLaunchCounter);
        Assert.Equal("cup_0", data.cupInGame);
        Assert.True(data.IsItemBought("cup_0"));
        Assert.False(data.IsItemBought("cup_5"));
        data.BuyItem("cup_5");
        // Buying the same item a second time must be accepted with no error.
        data.BuyItem("cup_5");
        data.cupInGame = "cup_5";
        data.moneyAmount = 75;
        data.starsPerLevel[4] = 2;
        data.lastUnlockedLevel = 5;
        data.SavePlayerProgress();

        EngineHost.Reset();
        EngineHost.PersistentDataPath = path;
        GameData again = GameData.Instance;
        Assert.NotSame(data, again);
        // The new instance reads the saved progress and adds a launch, so the counter is 2.
        Assert.Equal(2, again.gameLaunchCounter);
        Assert.True(again.IsItemBought("cup_5"));
        Assert.Equal("cup_5", again.cupInGame);
        Assert.Equal(75, again.moneyAmount);
        Assert.Equal(2, again.starsPerLevel[4]);
        Assert.Equal(5, again.lastUnlockedLevel);
        Assert.Equal(again.maxLevel + 1, again.topGoldPerLevel.Length);
    }

    [Fact]
    public void ARefusedSaveStartsANewGame()
    {
        GameData data = Fresh();
        string path = EngineHost.PersistentDataPath;
        data.lastUnlockedLevel = 6;
        data.SavePlayerProgress();
        using (var stream = new MemoryStream())
        {
            // Overwrites the saved progress with a serialized List<int>, which GameData must
            // refuse; the new instance then starts again at level 0, with one star entry per
            // level.
            new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter().Serialize(stream, new System.Collections.Generic.List<int> { 6 });
            AEDatabase.SetString("playerProgress", Convert.ToBase64String(stream.ToArray()));
        }
        EngineHost.Reset();
        EngineHost.PersistentDataPath = path;
        Assert.Equal(0, GameData.Instance.lastUnlockedLevel);
        Assert.Equal(GameData.Instance.maxLevel + 1, GameData.Instance.starsPerLevel.Length);
    }

    [Fact]
    public void ADailyGameRecordsItsDay()
    {
        GameData data = Fresh();
        data.gameMode = GameMode.normal;
        data.StartGame();
        Assert.False(AEDatabase.HasKey("oldDay"));
        data.gameMode = GameMode.daily;
        data.StartGame();
        // A normal game writes no oldDay, while a daily game stores today as a count of days since
        // DateTime.MinValue.
        Assert.Equal((DateTime.Today - DateTime.MinValue).Days, AEDatabase.GetInt("oldDay"));
    }
}
