using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Challenge window. Appearing before every game with normal, daily and grand challenge. 
/// </summary>
public class ChallengeWindow : MonoBehaviour 
{
    const string masterAnimationFolder = "MasterAnimations/";
    // time for displaying challenge window before title challenge window
    const float challengeWindowDuration = 2f;
    // description of challenge shown in challenge window
    public Text description;
    // title of challenge shown in window with title challenge
    public Text challengeInfoTitle;
    // description of challenge shown in window with title challenge
    public Text challengeInfo;
    // background of challenge description
    public Image descriptionField;

    // challenge for this level
    public string challenge;
    // grand challenge for this level
    public string grandChallenge;
    // daily chellenge for this level
    public string dailyChallenge;

    // transform to small gepardogrys
    public Transform smallGepadrogrys;
    // transform to big gepardogrys
    public Transform bigGepardogrys;

    // challenge window
    public GameObject window;
    // window that contains challenge info
    public GameObject infoWindow;
    // all children of ChallengeWindow
    public GameObject[] children;

    /// <summary>
    /// gepardogrys animation for challenge window that pops on when challenge strating
    /// </summary>
    GameObject gepardogrys;

    /// <summary>
    /// game object
    /// </summary>
    Game game;

    // tittle of normal challenge
    public string normalChallengeName;
    // title of grand challenge
    public string grandChallengeName;
    // title of daily challenge
    public string dailyChallengeName;

    // description of normal challenge
    public string tipNormalChallenge;
    // description of grand challenge
    public string tipGrandChallenge;
    // description of daily challenge
    public string tipDailyChallenge;

    /// <summary>
    /// description of challenge shown in window with title challenge
    /// </summary>
    string tip;

    // rect transform component of challengeInfoTitle
    RectTransform titleRect;
    // rect transform of challengeInfo
    RectTransform infoRect;
    // position of title in challenge widnow
    Vector3 titlePos;

    /// <summary>
    /// Init window
    /// </summary>
    void Awake()
    {
        // game must be looked up before EnableChildren, which writes game.windowVisible on every
        // call, including the hide at the end of Awake.
        game = GetComponentInParent<Game>();
        infoRect = challengeInfo.GetComponent<RectTransform>();
        titleRect = challengeInfoTitle.GetComponent<RectTransform>();
        titlePos = titleRect.anchoredPosition;
        EnableChildren(false);
        window.SetActive(false);
        infoWindow.SetActive(false);
    }

    /// <summary>
    /// Shows/Hides children
    /// </summary>
    /// <param name="enable"></param>
    void EnableChildren(bool enable)
    {
        game.windowVisible = enable;
        for (int i = 0; i < children.Length; i++)
        {
            children[i].SetActive(enable);
        }
    }

    /// <summary>
    /// Displays challenge window. Set description with given (preety) format.
    /// If challenge mode, displays challenge and after fixed time displays title challenge
    /// </summary>
    /// <returns></returns>
    public IEnumerator ShowChallengeWindow()
    {
        EnableChildren(true);
        string name = string.Empty;
        // StartChallenge clears this sprite, so it is fetched again on the next show and dropped
        // between shows.
        if (descriptionField.sprite == null)
        {
            descriptionField.sprite = SpritesReferences.Instance.GetOther(SpritesReferences.OtherType.description_field);
        }
        // Daily mode skips the timed window and goes straight to the info window.
        if (GameData.Instance.gameMode == GameMode.daily)
        {
            tip = tipDailyChallenge;
            name = dailyChallengeName;
            description.text = MultiLangauge.Instance.Get(dailyChallenge);
        }
        else if (GameData.Instance.gameMode == GameMode.challenge)
        {
            // loadFromMenu is set only by the challenge-mode choice, so it separates the grand
            // challenge from a normal challenge reached during play.
            if (GameData.Instance.loadFromMenu)
            {
                tip = tipGrandChallenge;
                name = grandChallengeName;
            }
            else
            {
                tip = tipNormalChallenge;
                name = normalChallengeName;
            }
            window.SetActive(true);
            LoadAnimation(smallGepadrogrys);
            if (GameData.Instance.loadFromMenu)
            {
                description.text = MultiLangauge.Instance.Get(grandChallenge);
            }
            else
            {
                description.text = MultiLangauge.Instance.Get(challenge);
            }
            // WaitForSeconds counts scaled time, so with Time.timeScale at 0 this window would
            // stay up.
            yield return new WaitForSeconds(challengeWindowDuration);
            window.SetActive(false);
        }
        // The same gepardogrys instance moves from the small slot to the big one; LoadAnimation
        // instantiates only when none exists.
        LoadAnimation(bigGepardogrys);
        infoWindow.SetActive(true);
        challengeInfo.text = MultiLangauge.Instance.Get(tip);
        challengeInfoTitle.text = MultiLangauge.Instance.Get(name);
        // Forces layout now so the sizeDelta values read below match the texts just set.
        Canvas.ForceUpdateCanvases();
        Vector3 newTitlePos = titlePos;
        // The title goes half the combined height above the anchor, e.g. title 40 and info 200
        // give y = 120.
        newTitlePos.y = (titleRect.sizeDelta.y + infoRect.sizeDelta.y) / 2;
        titleRect.anchoredPosition = newTitlePos;
    }

    /// <summary>
    /// Loads menu animation from Resources.
    /// Sets gepardogrys to animationParent
    /// </summary>
    /// <param name="animationParent">If normal or daily challenge set to smallGepardogrys transform,
    /// if grand challenge set to bigGepardogrys tranform</param>
    void LoadAnimation(Transform animationParent)
    {
        // Unity's null check also treats a destroyed object as missing, so a new animation is
        // loaded after StartChallenge.
        if (!gepardogrys)
        {
            gepardogrys = Instantiate(Resources.Load(masterAnimationFolder + "gepardogrys")) as GameObject;
        }
        Transform animTransform = gepardogrys.transform;
        animTransform.SetParent(animationParent);
        animTransform.localPosition = Vector3.zero;
        animTransform.localScale = Vector3.one;
    }

    /// <summary>
    /// Starts game by clicking "Wanna play" button in infoWindow. 
    /// Destroys gepardogrys animation and hides all children 
    /// </summary>
    public void StartChallenge()
    {
        game.challengeInfo = true; // i've read what's the challenge, wanna play
        HideChallengeWindow();
        // Clearing the sprite and destroying the animation drop this window's references before
        // unused assets are unloaded.
        descriptionField.sprite = null;
        Destroy(gepardogrys);
        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// Disables all children and false challengeWindow
    /// </summary>
    void HideChallengeWindow()
    {
        EnableChildren(false);
        window.SetActive(false);
        infoWindow.SetActive(false);
    }
}
