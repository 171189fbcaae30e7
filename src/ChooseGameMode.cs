using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Choose Game mode window component in main menu.
/// </summary>
public class ChooseGameMode : MonoBehaviour 
{   
    /// <summary>
    /// Normal mode button in not selected state
    /// </summary>
    public GameObject btn_normal_mode;
    /// <summary>
    /// Challenge mode button in not selected state
    /// </summary>
    public GameObject btn_challenge_mode;
    /// <summary>
    /// Daily challenge mode button in not selected state
    /// </summary>
    public GameObject btn_daily_mode;
    /// <summary>
    /// Normal mode button in selected state
    /// </summary>
    public GameObject btn_normal_mode_selected;
    /// <summary>
    /// Challenge mode button in selected state
    /// </summary>
    public GameObject btn_challenge_mode_selected;
    /// <summary>
    /// Daily challenge mode button in selected state 
    /// </summary>
    public GameObject btn_daily_mode_selected;
    /// <summary>
    /// Shop button in main menu
    /// </summary>
    public GameObject btn_shop;

    private bool selected;
    private int currentDay;
    // start new game, not load from menu
    private bool newGame;

    /// <summary>
    /// In Load from menu. Shows only normal mode (continous gameplay)
    /// </summary>
    public bool loadGame;

    private Image btn_normal_image;
    private Image btn_daily_image;
    private Image btn_challenge_image;
    private Text btn_normal_text;
    private Text btn_daily_text;
    private Text btn_challenge_text;
    private MainMenu menu;

    private readonly Color normalColor = Color.white;
    private readonly Color notSelectedColor = Color.gray;

    /// <summary>
    /// Init modes.
    /// </summary>
    void Awake()
    {
        menu = GetComponentInParent<MainMenu>();
        btn_normal_image = btn_normal_mode.GetComponent<Image>();
        btn_normal_text = btn_normal_mode.GetComponentInChildren<Text>();
        btn_daily_image = btn_daily_mode.GetComponent<Image>();
        btn_daily_text = btn_daily_mode.GetComponentInChildren<Text>();
        btn_challenge_image = btn_challenge_mode.GetComponent<Image>();
        btn_challenge_text = btn_challenge_mode.GetComponentInChildren<Text>();
    }

    /// <summary>
    /// Set normal mode button as default when choose mode widnow activates. If daily mode is available
    /// activate daily mode button otherwise deactivate it.
    /// </summary>
    void OnEnable()
    {
        selected = false;
        newGame = false;
        // The flag set by Shop is used up here, so the window reopens only once after the shop.
        GameData.Instance.showChooseModeWindow = false;
        GameData.Instance.inMainMenu = false;
        // The day number counts from the calendar's start, so the same day of another month is
        // another day.
        currentDay = GameData.Today;
        SetButtons();
    }

    /// <summary>
    /// Sets normal, daily and challenge mode button as default, denote wheter challenge mode button is available
    /// and whether shop and ranking button are available
    /// </summary>
    void SetButtons()
    {
        // Must run after currentDay is set in OnEnable.
        CheckDailyAvailable();
        ChallengeActivate(true);   
        ResetChallengeModeButton(false, true);
        ResetNormalModeButton(false, true);
        ResetDailyModeButton(false, true);
        SetShopRankingButtons(true);
    }

    /// <summary>
    /// Denote whether challenge mode button is available.
    /// </summary>
    /// <param name="active"></param>
    void ChallengeActivate(bool active)
    {
        btn_challenge_mode.GetComponent<Button>().interactable = active;
    }

    /// <summary>
    /// Set shop and rangin button activity
    /// </summary>
    /// <param name="shopVisible"></param>
    void SetShopRankingButtons(bool shopVisible)
    {
        btn_shop.SetActive(shopVisible);
    }

    /// <summary>
    /// Checks previous and actual daily. 
    /// If not the same, activate daily chellenge mode button. Otherwise deactivate it.
    /// (daily chellenge is available next day after play it last time)
    /// </summary>
    void CheckDailyAvailable()
    {
        // A missing key reads as 0, which never equals today's day number, so daily play is open
        // on first launch.
        int oldDay = AEDatabase.HasKey("oldDay") ? AEDatabase.GetInt("oldDay", 0) : 0;
        if (oldDay != currentDay)
        {
            btn_daily_mode.GetComponent<Button>().interactable = true;
        }
        else
        {
            btn_daily_mode.GetComponent<Button>().interactable = false;
        }
    }

    /// <summary>
    /// Return button
    /// </summary>
    public void Back()
    {
        gameObject.SetActive(false);
        GameData.Instance.inMainMenu = true;
    }

    /// <summary>
    /// Switching between not selected mode and selected mode.
    /// </summary>
    void ResetNormalModeButton(bool selected, bool start = false)
    {
        btn_normal_mode.SetActive(!selected);
        btn_normal_mode_selected.SetActive(selected);
        // White appears only in the initial state (start and not selected); after any click every
        // unselected button turns gray.
        btn_normal_image.color = !selected && start ? normalColor : notSelectedColor;
        btn_normal_text.color = !selected && start ? normalColor : notSelectedColor;
    }

    /// <summary>
    /// Sets challenge mode button not selected, selected mode button selected
    /// </summary>
    /// <param name="selected"></param>
    void ResetChallengeModeButton(bool selected, bool start = false)
    {
        btn_challenge_mode.SetActive(!selected);
        btn_challenge_mode_selected.SetActive(selected);
         btn_challenge_image.color = !selected && start ? normalColor : notSelectedColor;
        btn_challenge_text.color = !selected && start ? normalColor : notSelectedColor;
    }

    /// <summary>
    /// Sets daily challenge mode button not selected, selected mode button selected.
    /// </summary>
    /// <param name="selected"></param>
    void ResetDailyModeButton(bool selected, bool start = false)
    {
        btn_daily_mode.SetActive(!selected);
        btn_daily_mode_selected.SetActive(selected);
         btn_daily_image.color = !selected && start ? normalColor : notSelectedColor;
        btn_daily_text.color = !selected && start ? normalColor : notSelectedColor;
    }

    /// <summary>
    /// Invoked by normal mode button when clicked.
    /// Sets normal mode as selected,
    /// sets new game, set GameData variables. Sets shop and ranking buttons available. (shop and ranking not available in challenge mode)
    /// </summary>
    public void NormalMode()
    {
        newGame = true;
        selected = true;
        // In the load window only normal mode is offered, so the other buttons are left as they
        // are.
        if (!loadGame)
        {
            ResetChallengeModeButton(false);
            ResetDailyModeButton(false);
        }
        ResetNormalModeButton(true);
        SetShopRankingButtons(true);
        GameData.Instance.challengeMode = false;
        GameData.Instance.loadFromMenu = false;
        GameData.Instance.gameMode = GameMode.normal;
    }

    /// <summary>
    /// Invoked by daily mode button when clicked.
    /// Sets daily challenge mode as selected, loading from in progress (not new game)
    /// sets GameData variables. Sets shop and ranking buttons available.
    /// </summary>
    public void DailyMode()
    {
        // Daily and challenge clear newGame, so ChooseMode loads the game directly instead of
        // opening the level map.
        newGame = false;
        selected = true;       
        GameData.Instance.challengeMode = false;
        ResetChallengeModeButton(false);
        ResetNormalModeButton(false);
        ResetDailyModeButton(true);
        SetShopRankingButtons(true);
        GameData.Instance.loadFromMenu = false;
        GameData.Instance.gameMode = GameMode.daily;
        SetRandomDifficultyLevel();
    }

    /// <summary>
    /// Invoked by challenge mode button when clicked.
    /// Sets challenge mode as selected,
    /// sets new game, sets GameData variables. Sets shop and ranking buttons not visible
    /// </summary>
    public void ChallengeMode()
    {
        newGame = false;
        selected = true;
        ResetNormalModeButton(false);
        ResetDailyModeButton(false);
        ResetChallengeModeButton(true);
        SetShopRankingButtons(false);
        GameData.Instance.challengeMode = true;
        // ChallengeWindow reads loadFromMenu to show the grand challenge texts.
        GameData.Instance.loadFromMenu = true;
        GameData.Instance.gameMode = GameMode.challenge;
        SetRandomDifficultyLevel();
    }

    /// <summary>
    /// Sets difficultyLevel in GameData to random difficulty level.
    /// </summary>
    private void SetRandomDifficultyLevel()
    {
        int difficultyMax = Enum.GetValues(typeof(DifficultyLevel)).Length - 1;
        GameData.Instance.difficultyLevel = (DifficultyLevel)UnityEngine.Random.Range(0, difficultyMax);
    }

    /// <summary>
    /// Invoked by start button
    /// if selected (and new game, cause this button has different role in load from menu window)
    /// shows level map
    /// </summary>
    public void ChooseMode()
    {
        // Start does nothing until a mode button has been clicked since the window was enabled.
        if (selected)
        {
            if (newGame)
            {
                menu.ShowLevelMap();
                gameObject.SetActive(false);
            }
            else
            {
                Functions.LoadLoading();
            }
        }
    }

    /// <summary>
    /// Invoked by shop button. Sets choose mode window to be remembered and loads shop scene
    /// </summary>
    public void Shop()
    {
        // OnEnable clears this flag again, so it only survives the trip to the shop and back.
        GameData.Instance.showChooseModeWindow = true;
        Functions.LoadShop();
    }
}
