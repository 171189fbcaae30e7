/*
 * Loading scene that loads either the game scene or the main menu asynchronously, with activation
 * held back, while a loading window shows. The new scene activates only after loadingTime, so the
 * window stays up at least that long even if loading finishes sooner. Daily mode games get their
 * own window.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Loading : MonoBehaviour {

    [SerializeField]
    GameObject normalWindows;

    [SerializeField]
    GameObject dailyWindow;

    [SerializeField]
    float loadingTime;

    GameObject window;
    AsyncOperation async;

    void Awake()
    {
        // Frees assets that are no longer referenced after the previous scene.
        Resources.UnloadUnusedAssets();
        dailyWindow.SetActive(false);
        normalWindows.SetActive(false);
    }

    void Start ()
    {
        if (GameData.Instance.loadGame == false)
            LoadMenu();
        else
            LoadGame();
	}

    void LoadGame()
    {
        async = SceneManager.LoadSceneAsync("gameScene");
        // Without this the scene would switch as soon as loading finished.
        async.allowSceneActivation = false;
        StartCoroutine(ShowLoadingGame());
    }

    void LoadMenu()
    {
        async = SceneManager.LoadSceneAsync("mainMenu");
        async.allowSceneActivation = false;
        StartCoroutine(ShowLoadingMenu());
    }

    IEnumerator ShowLoadingGame()
    {
        if (GameData.Instance.gameMode == GameMode.daily)
            window = dailyWindow;
        else
            window = normalWindows;

        window.SetActive(true);
        // This wait uses scaled time.
        yield return new WaitForSeconds(loadingTime);

        async.allowSceneActivation = true;
    }

    IEnumerator ShowLoadingMenu()
    {
        window = normalWindows;
        window.SetActive(true);
        yield return new WaitForSeconds(loadingTime);

        async.allowSceneActivation = true;
    }
}
