/*
 * A level button on the map. Awake wires the click to ChooseLevel and derives mode and difficulty
 * by comparing the level number with GameData's level counts. Each enable refreshes the label,
 * lock state and earned stars. Choosing writes the level into GameData and starts LevelMap's
 * pointer animation. The selected flag blocks repeat clicks until the map calls DeselectLevel.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelPick : MonoBehaviour
{
    public DifficultyLevel difficultyLevel;
    public GameMode gameMode;
    public Sounds sound;
    public GameObject lockIcon;

    public Image cup;
    public Image[] stars;
    public RectTransform[] children;
    public int level;

    Button btn;
    public Text levelText;
    LevelMap levelMap;
    Color normalColor = Color.white;
    Color hiddenColor = Color.black;
    bool selected;

    void Awake()
    {
        btn = GetComponent<Button>();
        // Overwrites levelText with the first child Text, even if one was assigned in the
        // inspector.
        levelText = GetComponentInChildren<Text>();
        levelMap = GetComponentInParent<LevelMap>();
        btn.onClick.RemoveAllListeners();
        btn.onClick.AddListener(() => ChooseLevel());
        SetGameMode();
    }

    void OnEnable()
    {
        // Levels are zero-based, so the label shows level + 1.
        levelText.text = (level + 1).ToString();
        if (level > GameData.Instance.lastUnlockedLevel)
        {
            btn.interactable = false;
            lockIcon.SetActive(true);
        }
        else
        {
            btn.interactable = true;
            lockIcon.SetActive(false);
        }
        ShowStars();
    }

    void SetGameMode()
    {
        // Same boundaries as LevelMap.SetPointerHead: a challenge level closes each difficulty
        // block.
        if (level == GameData.Instance.monkeyLevels || level == GameData.Instance.monkeyLevels + GameData.Instance.capybaraLevels + 1 || level == GameData.Instance.maxLevel)
            gameMode = GameMode.challenge;
        else
            gameMode = GameMode.normal;

        if (level <= GameData.Instance.monkeyLevels)
            difficultyLevel = DifficultyLevel.monkey;
        else if (level > GameData.Instance.monkeyLevels && level <= GameData.Instance.monkeyLevels + GameData.Instance.capybaraLevels + 1)
            difficultyLevel = DifficultyLevel.capybara;
        else if (level > GameData.Instance.monkeyLevels + GameData.Instance.capybaraLevels && level <= GameData.Instance.maxLevel)
            difficultyLevel = DifficultyLevel.anteater;
    }

    void ShowStars()
    {
        // Levels with no entry in starsPerLevel show no stars. The first stars_counter images are
        // white and the rest black, so 2 earned of 3 gives white, white, black.
        int stars_counter = GameData.Instance.starsPerLevel.Length > level ? GameData.Instance.starsPerLevel[level] : 0;
        for (int i = 0; i < stars.Length; i++)
            stars[i].color = i < stars_counter ? normalColor : hiddenColor;
    }

    public void DeselectLevel()
    {
        selected = false;
    }

    public void ChooseLevel()
    {
        if (!selected)
        {
            selected = true;
            SoundManager.Instance.PlayClip(sound);
            GameData.Instance.currentLevel = level;
            GameData.Instance.difficultyLevel = difficultyLevel;
            GameData.Instance.gameMode = gameMode;
            // Runs on this component, so the animation stops if this object is deactivated.
            StartCoroutine(levelMap.SetPointerOnPosition(this));
        }
    }
}
