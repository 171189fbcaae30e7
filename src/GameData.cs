using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using UnityEngine;

/// <summary>
/// The game's state: saved progress (held in a SaveData), the level rules that set up each round, and
/// the round values the scripts share. One instance lives across scene loads.
/// </summary>
public class GameData : MonoBehaviour
{
    private const string progressKey = "playerProgress";

    private static GameData instance;
    /// <summary>
    /// Created on first use and kept across scene loads; creation loads the saved progress.
    /// </summary>
    public static GameData Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject go = new GameObject("GameData");
                instance = go.AddComponent<GameData>();
                DontDestroyOnLoad(go);
            }
            return instance;
        }
    }

    private SaveData save;

    //levels: 0..monkeyLevels - 1 normal, monkeyLevels challenge, the same for capybara, then anteater up to maxLevel
    public int monkeyLevels = 10;
    public int capybaraLevels = 10;
    public int maxLevel = 32;

    //standard items, named as in SpritesReferences
    public string standardBackgroundInGame = "background_0";
    public string standardBoardInGame = "board_0";
    public string standardCupInGame = "cup_0";
    public string standardRibbonLInGame = "ribbon_0_L";
    public string standardRibbonRInGame = "ribbon_0_P";

    //round settings
    public int cupAmount;
    public int itemsUnderCupsNumber;
    public int maxSamples;
    public int numberOfRounds;
    public int samplesToWin;
    public int samplesToWin1Star;
    public int samplesToWin2Star;
    public int samplesToWin3Star;
    public int mixingMoves;
    public float moveTimeHorizontaly;
    public float minMoveTimeHorizontaly = 0.15F;
    public float MoveTimeIncreaseStep = 0.05F;
    public int moveHorizontalyMultiplier = 1;
    public float moveTimeVerticaly = 0.3F;
    public float timeToClick;
    public int moneyRound;
    public int pointsInLevel;

    //round state
    public int currentSample;
    public int successfulSamples;
    public int clickCounter;
    public float clickTime;
    public bool isTiming;
    public float timeLeftToClick;
    public RectTransform cupsToShow;
    public List<RectTransform> childList = new List<RectTransform>();
    public List<RectTransform> emptyCups = new List<RectTransform>();
    public RectTransform[] cupsWithItem = new RectTransform[0];
    public List<RectTransform> cupsWithItemToClick = new List<RectTransform>();
    public RectTransform[] itemsUnderCups = new RectTransform[0];
    public RectTransform cupWithFakeItem;
    public List<RectTransform> clickedItems = new List<RectTransform>();
    public int moneyTmp;
    public int scoresTmp;

    //flags and settings
    public bool inMainMenu;
    public bool levelMapVisible;
    public bool showLevelMap;
    public bool showChooseModeWindow;
    public bool backFromGame;
    public bool loadGame;
    public bool loadShopFromGame;
    public bool inGame;
    public float timeSpendInGame;
    public float soundsVolume = 1F;
    public float musicVolume = 1F;
    public GameMode gameMode;
    public DifficultyLevel difficultyLevel;
    public bool challengeMode;
    public bool loadFromMenu;
    public bool repeatGame;
    public List<int> setedInShopItems = new List<int>();

    //saved progress
    public bool rateWindowVisible { get { return save.rateWindowVisible; } set { save.rateWindowVisible = value; } }
    public bool gameFinished { get { return save.gameFinished; } set { save.gameFinished = value; } }
    public int moneyAmount { get { return save.moneyAmount; } set { save.moneyAmount = value; } }
    public int grandChallengeScores { get { return save.grandChallengeScores; } set { save.grandChallengeScores = value; } }
    public int grandChallengeMoney { get { return save.grandChallengeMoney; } set { save.grandChallengeMoney = value; } }
    public int lastUnlockedLevel { get { return save.lastUnlockedLevel; } set { save.lastUnlockedLevel = value; } }
    public int[] starsPerLevel { get { return save.starsPerLevel; } }
    public int[] topGoldPerLevel { get { return save.topGoldPerLevel; } }
    public int gameLaunchCounter { get { return save.gameLaunchCounter; } set { save.gameLaunchCounter = value; } }
    public int currentLevel { get { return save.currentLevel; } set { save.currentLevel = value; } }
    public int slowMoValue { get { return save.slowMoValue; } set { save.slowMoValue = value; } }
    public string backgroundInGame { get { return save.backgroundInGame; } set { save.backgroundInGame = value; } }
    public string boardInGame { get { return save.boardInGame; } set { save.boardInGame = value; } }
    public string cupInGame { get { return save.cupInGame; } set { save.cupInGame = value; } }
    public string ribbonLInGame { get { return save.ribbonLInGame; } set { save.ribbonLInGame = value; } }
    public string ribbonRInGame { get { return save.ribbonRInGame; } set { save.ribbonRInGame = value; } }

    void Awake()
    {
        LoadPlayerProgress();
        gameLaunchCounter++;
    }

    void Update()
    {
        if (inGame)
        {
            timeSpendInGame += Time.deltaTime;
        }
    }

    void OnApplicationQuit()
    {
        SavePlayerProgress();
    }

    #region Progress

    /// <summary>
    /// A missing save, or one that SaveData refuses, starts a new game. The volumes of the last run are read back.
    /// </summary>
    private void LoadPlayerProgress()
    {
        save = null;
        if (AEDatabase.HasKey(progressKey))
        {
            try
            {
                save = SaveData.FromBytes(Convert.FromBase64String(AEDatabase.GetString(progressKey)));
            }
            catch (Exception e) when (e is SerializationException || e is FormatException)
            {
                Debug.LogError("Saved progress refused: " + e.Message);
            }
        }

        if (save == null)
        {
            save = new SaveData();
            save.starsPerLevel = new int[maxLevel + 1];
            save.topGoldPerLevel = new int[maxLevel + 1];
            save.standardAchievements = new List<string>();
            save.incrementalAchievements = new List<string>();
            save.backgroundInGame = standardBackgroundInGame;
            save.boardInGame = standardBoardInGame;
            save.cupInGame = standardCupInGame;
            save.ribbonLInGame = standardRibbonLInGame;
            save.ribbonRInGame = standardRibbonRInGame;
            save.boughtItems = new List<string> { standardBackgroundInGame, standardBoardInGame, standardCupInGame, standardRibbonLInGame };
        }

        // Continue plays the saved level by that level's rules.
        difficultyLevel = LevelDifficulty(currentLevel);
        soundsVolume = AEDatabase.GetFloat("soundsVolume", soundsVolume);
        musicVolume = AEDatabase.GetFloat("musicVolume", musicVolume);
    }

    /// <summary>
    /// The progress, and beside it the sound and music volumes.
    /// </summary>
    public void SavePlayerProgress()
    {
        AEDatabase.SetString(progressKey, Convert.ToBase64String(SaveData.ToBytes(save)));
        AEDatabase.SetFloat("soundsVolume", soundsVolume);
        AEDatabase.SetFloat("musicVolume", musicVolume);
    }

    public bool IsItemBought(string itemName)
    {
        return save.boughtItems.Contains(itemName);
    }

    public void BuyItem(string itemName)
    {
        if (!IsItemBought(itemName))
        {
            save.boughtItems.Add(itemName);
        }
    }

    /// <summary>
    /// Opens the level after the current one; never past maxLevel and never lower than before.
    /// </summary>
    public void IncreaseLastUnlockedLevel()
    {
        lastUnlockedLevel = Mathf.Max(lastUnlockedLevel, Mathf.Min(currentLevel + 1, maxLevel));
    }

    /// <summary>
    /// WindowWin pays only what beats the level's best, so in normal and level-challenge games the
    /// best grows by what was paid.
    /// </summary>
    public void AddMoneyAndScoresToAccount()
    {
        moneyAmount += moneyTmp;
        if (gameMode == GameMode.normal || (gameMode == GameMode.challenge && !loadFromMenu))
        {
            topGoldPerLevel[currentLevel] += moneyTmp;
        }
    }

    #endregion

    #region Levels

    public bool IsChallengeLevel(int level)
    {
        return level == monkeyLevels || level == monkeyLevels + capybaraLevels + 1 || level == maxLevel;
    }

    public DifficultyLevel LevelDifficulty(int level)
    {
        if (level <= monkeyLevels)
            return DifficultyLevel.monkey;
        if (level <= monkeyLevels + capybaraLevels + 1)
            return DifficultyLevel.capybara;
        return DifficultyLevel.anteater;
    }

    /// <summary>
    /// Position of the current level inside its stage, 0 for the stage's first level.
    /// </summary>
    private int LevelInStage()
    {
        switch (LevelDifficulty(currentLevel))
        {
            case DifficultyLevel.monkey:
                return currentLevel;
            case DifficultyLevel.capybara:
                return currentLevel - monkeyLevels - 1;
            default:
                return currentLevel - monkeyLevels - capybaraLevels - 2;
        }
    }

    /// <summary>
    /// Steps of the game, 0 to 32: the difficulty, and in normal and level-challenge games the level
    /// inside its stage. The grand and daily challenges take the middle of the difficulty's stage.
    /// </summary>
    private int Hardness()
    {
        int stage = (int)difficultyLevel * 11;
        return (gameMode == GameMode.normal || (gameMode == GameMode.challenge && !loadFromMenu)) ? stage + LevelInStage() : stage + 5;
    }

    /// <summary>
    /// Sets every round value for the current level, difficulty and mode.
    /// </summary>
    public void SetInitialAmounts(DifficultyLevel difficulty, GameMode mode)
    {
        difficultyLevel = difficulty;
        gameMode = mode;

        if (mode == GameMode.daily)
        {
            // One timer for the whole game, which ends only when it runs out.
            maxSamples = 999;
            timeToClick = 60F;
        }
        else if (mode == GameMode.challenge)
        {
            // Any wrong click ends a challenge, so every mix must be found.
            maxSamples = loadFromMenu ? 10 : 5;
            timeToClick = 6F;
        }
        else
        {
            maxSamples = 10;
            timeToClick = 10F - 2F * (int)difficulty;
        }

        numberOfRounds = maxSamples;
        samplesToWin1Star = mode == GameMode.normal ? 6 : maxSamples;
        samplesToWin2Star = mode == GameMode.normal ? 8 : maxSamples;
        samplesToWin3Star = maxSamples;
        samplesToWin = samplesToWin1Star;

        SetMovingCupsTime();
        SetRoundMoney();
        SetCupsAmount();
    }

    /// <summary>
    /// Cups for the round and items under them. The second item comes with harder levels, and the fake
    /// item (anteater outside the grand challenge, daily with more than 3 cups) always finds an empty cup.
    /// Each deal starts with no fake cup.
    /// </summary>
    public void SetCupsAmount()
    {
        int hardness = Hardness();
        cupAmount = Mathf.Clamp(2 + hardness / 6, 2, 7);
        itemsUnderCupsNumber = hardness >= 16 ? 2 : 1;

        bool fakeItem = (difficultyLevel == DifficultyLevel.anteater && !loadFromMenu) || (gameMode == GameMode.daily && cupAmount > 3);
        cupAmount = Mathf.Max(cupAmount, itemsUnderCupsNumber + (fakeItem ? 2 : 1));
        cupWithFakeItem = null;
    }

    /// <summary>
    /// Mixing gets longer and faster with the level; challenge and daily games speed up after each
    /// success down to minMoveTimeHorizontaly.
    /// </summary>
    public void SetMovingCupsTime()
    {
        int hardness = Hardness();
        mixingMoves = 3 + hardness / 4;
        moveTimeHorizontaly = 0.6F - 0.01F * hardness;
    }

    public void SetRoundMoney()
    {
        moneyRound = 10 + 5 * (int)difficultyLevel;
        pointsInLevel = 100 + 50 * (int)difficultyLevel;
    }

    /// <summary>
    /// Speed step 1 (slowest) to 6 (fastest) of the current horizontal move time.
    /// </summary>
    public int MovingCupSpeedStep()
    {
        if (moveTimeHorizontaly >= 0.55F)
            return 1;
        if (moveTimeHorizontaly >= 0.45F)
            return 2;
        if (moveTimeHorizontaly >= 0.35F)
            return 3;
        if (moveTimeHorizontaly >= 0.27F)
            return 4;
        if (moveTimeHorizontaly >= 0.2F)
            return 5;
        return 6;
    }

    #endregion

    #region Round

    public void ResetTempValues()
    {
        moneyTmp = 0;
        scoresTmp = 0;
        successfulSamples = 0;
        clickCounter = 0;
        clickedItems.Clear();
    }

    /// <summary>
    /// A challenge or daily game starts from nothing.
    /// </summary>
    public void ResetTempValuesNotNormal()
    {
        ResetTempValues();
        currentSample = 0;
        clickTime = 0;
    }

    /// <summary>
    /// Today's day number, counted from the calendar's start, as the daily challenge stores and compares it.
    /// </summary>
    public static int Today
    {
        get { return (DateTime.Today - DateTime.MinValue).Days; }
    }

    /// <summary>
    /// Called when the game scene starts. A daily game records its day, which closes the daily
    /// challenge until the next day.
    /// </summary>
    public void StartGame()
    {
        loadGame = false;
        inMainMenu = false;
        levelMapVisible = false;
        if (gameMode == GameMode.daily)
        {
            AEDatabase.SetInt("oldDay", Today);
        }
    }

    #endregion
}
