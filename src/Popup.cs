using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The picked level's popup on the level map: play starts the level, close goes back to the map.
/// </summary>
public class Popup : MonoBehaviour
{
    public LevelMap levelMap;
    public Text levelText;

    public void ShowPopup()
    {
        gameObject.SetActive(true);
        levelText.text = MultiLangauge.Instance.Get("Level") + " " + (GameData.Instance.currentLevel + 1);
    }

    public void Play()
    {
        Functions.LoadLoading();
    }

    /// <summary>
    /// The map recentres on the level, which also lets another level be picked; it runs on the map
    /// because this popup is switched off.
    /// </summary>
    public void Close()
    {
        gameObject.SetActive(false);
        levelMap.btn_back.SetActive(true);
        levelMap.StartCoroutine(levelMap.CenterOnLevel(GameData.Instance.currentLevel));
    }
}
