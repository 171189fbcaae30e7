/*
 * Fills the challenge intro window with a localized title and first tip for the current mode,
 * places the title above the text, and closes when the challenge starts. In AI play OnEnable
 * changes nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChallengeInfoWindow : MonoBehaviour
{
    public Text challengeInfoTitle;
    public Text challengeInfo;
    public GameObject btn_replay;

    public string normalChallengeName;
    public string grandChallengeName;
    public string dailyChallengeName;

    public string[] tipsNormalChallenge;
    public string[] tipsGrandChallenge;
    public string[] tipsDailyChallenge;
    private string[] tips;

    public string doYouWantToPlay;

    private int challengeInfoFontSize = 0;
    private Game game;
    private RectTransform titleRect, infoRect;
    private Vector3 titlePos = Vector3.zero;

    void Awake()
    {
        game = GetComponentInParent<Game>();
        infoRect = challengeInfo.GetComponent<RectTransform>();
        titleRect = challengeInfoTitle.GetComponent<RectTransform>();
        titlePos = titleRect.anchoredPosition;
    }

    void OnEnable()
    {
        if (GameData.Instance.gameMode != GameMode.playWithAI)
        {
            var keyName = string.Empty;
            // Daily mode uses the daily set; challenge mode uses the grand set when loaded from
            // the menu and the normal set otherwise.
            if (GameData.Instance.gameMode == GameMode.daily)
            {
                tips = tipsDailyChallenge;
                keyName = dailyChallengeName;
            }
            else if (GameData.Instance.gameMode == GameMode.challenge)
            {
                if (GameData.Instance.loadFromMenu)
                {
                    tips = tipsGrandChallenge;
                    keyName = grandChallengeName;
                }
                else
                {
                    tips = tipsNormalChallenge;
                    keyName = normalChallengeName;
                }
            }
            

            // Font size is saved before the new text is set so that Replay can restore it.
            challengeInfoFontSize = challengeInfo.fontSize;
            challengeInfo.text = MultiLangauge.Instance.Get(tips[0]);
            challengeInfoTitle.text = MultiLangauge.Instance.Get(keyName);

            // Forces a layout pass so the sizes read next match the new text.
            Canvas.ForceUpdateCanvases();
            Vector3 currentTitlePos = titlePos;
            // Title y is half the summed heights, so a 60-high title over 200-high text gives 130.
            currentTitlePos.y = (titleRect.sizeDelta.y + infoRect.sizeDelta.y) / 2f;
            titleRect.anchoredPosition = currentTitlePos;
            Debug.Log(currentTitlePos);
            btn_replay.SetActive(false);
        }
    }

    public void StartChallenge()
    {
        game.challengeInfo = true;
        gameObject.SetActive(false);
    }

    public void Replay()
    {
        // Restores the font size saved in OnEnable and the first tip, then hides the replay button
        // again.
        challengeInfo.fontSize = challengeInfoFontSize;
        challengeInfo.text = MultiLangauge.Instance.Get(tips[0]);
        btn_replay.SetActive(false);
    }


}
