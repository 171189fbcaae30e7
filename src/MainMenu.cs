/*
 * Main menu controller. Awake loads the language file named after the system language, falling
 * back to English. Start hides the subwindows and reads GameData flags to decide whether to show
 * the mode chooser, open the level map, or resume music and offer the rating window after a game.
 * Buttons call the public methods. Escape opens the quit window only while inMainMenu is set; the
 * level map clears that flag and CloseMap sets it again.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenu : MonoBehaviour 
{
    public GameObject startOptions;
    public GameObject credits;
    public GameObject choose_game_mode;
    public GameObject quit_window;

    public LevelMap levelMap;

    ChooseGameMode chooseMode;
    StartOptions options;
    string gameWebPage = "http://www.gamestudio.example/";

    void Awake()
    {
        chooseMode = choose_game_mode.GetComponent<ChooseGameMode>();
        options = startOptions.GetComponent<StartOptions>();

        // The SystemLanguage enum name is used directly as the resource file name.
        string systemLang = Application.systemLanguage.ToString();
        if (!MultiLangauge.Instance.LoadLanguage(systemLang))
            MultiLangauge.Instance.LoadLanguage("English");
    }

	void Start () 
    {
        Resources.UnloadUnusedAssets();

        startOptions.SetActive(false);
        credits.SetActive(false);
        quit_window.SetActive(false);
        GameData.Instance.inMainMenu = true;
        choose_game_mode.SetActive(GameData.Instance.showChooseModeWindow);

        if (GameData.Instance.showLevelMap)
        {
            levelMap.ShowLevelMap();
            GameData.Instance.inMainMenu = false;
            // showLevelMap is a one-shot flag. inMainMenu is cleared so Escape does not open the
            // quit window over the map.
            GameData.Instance.showLevelMap = false;
        }

        if (GameData.Instance.backFromGame)
        {
            GameData.Instance.backFromGame = false;
            SoundManager.Instance.PlayBackgroundMusic();
            ShowRateWindow();
        }
	}

    public void ShowRateWindow()
    {
        // Shows once per run, since rateWindowVisible stays set here. It is skipped over the map
        // and needs at least three launches and timeSpendInGame of 900 or more.
        if (!GameData.Instance.rateWindowVisible && !GameData.Instance.levelMapVisible && GameData.Instance.gameLaunchCounter >= 3 && GameData.Instance.timeSpendInGame >= 900)
        {
            GameData.Instance.rateWindowVisible = true;
            // Parented beside startOptions. Zero sizeDelta with scale one makes the window match
            // its anchor area.
            GameObject rateWindow = Instantiate(Resources.Load<GameObject>("RateWindow"));
            RectTransform rateTrans = rateWindow.GetComponent<RectTransform>();
            rateTrans.SetParent(options.transform.parent);
            rateTrans.localPosition = Vector3.zero;
            rateTrans.localScale = Vector3.one;
            rateTrans.sizeDelta = Vector2.zero;
        }
    }

    public void ExitGame()
    {
        Application.Quit();
    }

    public void GameWebPage()
    {
        Application.OpenURL(gameWebPage);
    }

    public void NewGame()
    {
        // Opens the mode chooser set up for a new game instead of a loaded one.
        chooseMode.loadGame = false;
        choose_game_mode.SetActive(true);
        startOptions.SetActive(false);
    }

    public void ShowLevelMap()
    {
        GameData.Instance.inMainMenu = false;
        levelMap.ShowLevelMap();
    }

    public void SoundOptions()
    {
        startOptions.SetActive(true);
    }

    public void RateApp()
    {
        Functions.RateApp();
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && GameData.Instance.inMainMenu)
        {
            quit_window.SetActive(true);
            // Progress is saved each time the quit window opens.
            GameData.Instance.SavePlayerProgress();
        }
    }
}
