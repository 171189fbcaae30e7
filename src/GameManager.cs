using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Leads the game between rounds: what the round window's home and next buttons do, the ways back
/// home, and the click timer.
/// </summary>
public class GameManager
{
    public delegate void BtnDelegate();

    private static GameManager instance;
    public static GameManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GameManager();
            }
            return instance;
        }
    }

    public BtnDelegate functionToSetBtnHome;
    public BtnDelegate functionToSetBtnNext;
    public BtnDelegate functionToFinishGame;

    /// <summary>
    /// True when the game moves on to another level, so the mixer picks its clips again.
    /// </summary>
    public bool nextLevel;

    private GameManager()
    {
        functionToFinishGame = GoHomeMenu;
    }

    /// <summary>
    /// False stops the click timer and resets it to the full time.
    /// </summary>
    public void TimeToClick(bool timing)
    {
        GameData.Instance.isTiming = timing;
        GameData.Instance.timeLeftToClick = GameData.Instance.timeToClick;
    }

    #region Going home

    /// <summary>
    /// Back to the main menu through the loading scene, with the level map open.
    /// </summary>
    public void GoHomeLevels()
    {
        GameData.Instance.showLevelMap = true;
        GoHome();
    }

    public void GoHomeMenu()
    {
        GoHome();
    }

    /// <summary>
    /// Back to the menu with the game modes shown.
    /// </summary>
    public void GoHomeDailyMenu()
    {
        GameData.Instance.showChooseModeWindow = true;
        GoHome();
    }

    private void GoHome()
    {
        GameData.Instance.inGame = false;
        GameData.Instance.backFromGame = true;
        GameData.Instance.loadGame = false;
        SceneManager.LoadScene("loading");
    }

    #endregion

    #region Round window buttons

    public void BtnsToNormalChallenge()
    {
        SetButtons(GoHomeLevels, NextLevel);
    }

    public void BtnsNextRound()
    {
        SetButtons(GoHomeLevels, NextLevel);
    }

    /// <summary>
    /// After a lost round next shows the shop; the game then comes back to this round's window.
    /// </summary>
    public void BtnsFailRound()
    {
        SetButtons(GoHomeLevels, NextAfterGrandChallenge);
    }

    public void BtnsAfterGrandChallenge()
    {
        SetButtons(GoHomeMenu, NextAfterGrandChallenge);
    }

    /// <summary>
    /// After the last level's challenge, next completes the game.
    /// </summary>
    public void BtnsAfterNormalChallenge()
    {
        SetButtons(GoHomeLevels, GameData.Instance.currentLevel == GameData.Instance.maxLevel ? (BtnDelegate)FinishGame : NextLevel);
    }

    public void BtnsAfterNormalChallengeFail()
    {
        SetButtons(GoHomeLevels, NextLevel);
    }

    /// <summary>
    /// After the daily challenge next plays the player's next level.
    /// </summary>
    public void BtnsAfterDaily()
    {
        SetButtons(GoHomeDailyMenu, delegate { PlayLevel(GameData.Instance.lastUnlockedLevel); });
    }

    private void SetButtons(BtnDelegate home, BtnDelegate next)
    {
        functionToSetBtnHome = home;
        functionToSetBtnNext = next;
    }

    /// <summary>
    /// The shop; leaving it brings back this round's window.
    /// </summary>
    public void NextAfterGrandChallenge()
    {
        GameData.Instance.loadShopFromGame = true;
        Functions.LoadShop();
    }

    private void NextLevel()
    {
        PlayLevel(Mathf.Min(GameData.Instance.currentLevel + 1, GameData.Instance.maxLevel));
    }

    /// <summary>
    /// A normal level after a normal level is dealt in this scene; a challenge level, or a level
    /// after a challenge, loads the game again so it starts with its prompt.
    /// </summary>
    private void PlayLevel(int level)
    {
        GameData data = GameData.Instance;
        bool sameScene = data.gameMode == GameMode.normal && !data.IsChallengeLevel(level);

        data.currentLevel = level;
        data.difficultyLevel = data.LevelDifficulty(level);
        data.gameMode = data.IsChallengeLevel(level) ? GameMode.challenge : GameMode.normal;
        data.loadFromMenu = false;
        data.ResetTempValues();
        data.SavePlayerProgress();
        nextLevel = true;

        if (sameScene)
        {
            Game game = Object.FindObjectOfType<Game>();
            game.winWindow.EnableWinWindow(false);
            game.RepeatRoundButton();
        }
        else
        {
            Functions.LoadLoading();
        }
    }

    /// <summary>
    /// The game is completed: the completion window shows and the progress is saved.
    /// </summary>
    private void FinishGame()
    {
        GameData.Instance.gameFinished = true;
        GameData.Instance.SavePlayerProgress();

        Game game = Object.FindObjectOfType<Game>();
        game.winWindow.EnableWinWindow(false);
        game.winGameWindow.SetActive(true);
    }

    #endregion
}
