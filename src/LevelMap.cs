/*
 * Horizontally scrolling level map with a pointer marker on the current level. Awake measures the
 * layout once: the content start position, half the scroll view width as screen center, the first
 * level's offset from that center, and the spacing between levels. CenterOnLastPlayedLevel snaps
 * the map to a level at once. SetPointerOnPosition, started by LevelPick, animates the pointer
 * from the old level to the chosen one, enlarges it, scrolls it into place and opens the popup.
 * curPick must be set by showing the map before either coroutine runs, since both use it.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class LevelMap : MonoBehaviour
{
    public Popup popup;
    public Transform pointer;
    public RectTransform levels;
    public RectTransform scrollRectTrans;

    public Image pointerHead;
    public Sprite star;
    public Sprite monkeyHead;
    public Sprite capybaraHead;
    public Sprite anteaterHead;

    public Sprite monkey1;
    public Sprite monkey2;
    public Sprite capybar1;
    public Sprite capybar2;
    public Sprite anteater1;
    public Sprite anteater2;

    public GameObject btn_back;
    public GameObject[] levelmapContent;

    /// <summary>
    /// The pointer's original parent, used while it travels between levels.
    /// </summary>
    Transform startParent;
    float levelsDifference;

    public ScrollRect scroll;
    Vector3 normalscale = Vector3.one;
    Vector3 contentStartPos;
    float diff;
    float screenCenter;
    GridLayoutGroup grid;
    Vector3 bigScale;
    LevelPick prevPick = null, curPick = null;
    public LevelPick[] levelPicks;
    MainMenu menu;

    void Awake()
    {
        menu = GetComponentInParent<MainMenu>();
        grid = levels.GetComponent<GridLayoutGroup>();

        startParent = pointer.parent;
        // Forces layout so the positions read below reflect the grid arrangement.
        Canvas.ForceUpdateCanvases();
        contentStartPos = levels.anchoredPosition;
        screenCenter = scrollRectTrans.sizeDelta.x / 2;
        // Distance from screen center to the first level's x, used to turn a level index into a
        // centered content position.
        diff = screenCenter - levels.GetChild(0).position.x;
        // Assumes even grid spacing, measured from the first two children, so at least two levels
        // are needed.
        levelsDifference = Mathf.Abs(levels.GetChild(1).localPosition.x - levels.GetChild(0).localPosition.x);

        curPick = null;
        prevPick = null;

        // The selected level grows to 120 percent.
        bigScale = Vector3.one * 1.2f;

    }

    void EnableContent(bool enable)
    {
        for (int i = 0; i < levelmapContent.Length; i++)
            levelmapContent[i].SetActive(enable);
    }

    public void ShowLevelMap()
    {
        GameData.Instance.levelMapVisible = true;
        // levelPicks is indexed by currentLevel, so it must be ordered by level number.
        CenterOnLastPlayedLevel(GameData.Instance.currentLevel);
    }

    void CenterOnLastPlayedLevel(int levelNumber)
    {
        scroll.velocity = Vector2.zero;

        LevelPick levelPick = levelPicks[levelNumber];
        RectTransform levelRectTrans = levelPick.GetComponent<RectTransform>();

        Vector3 pointerLocalPos = levelPick.levelText.transform.localPosition;
        Vector3 pos = SetLevelsPos(levelNumber, levelRectTrans);

        // Enlarges only when no level is current yet, so a pick is not scaled up twice.
        if (curPick == null)
            SetLevelSize(levelPick.children, bigScale, 0, true);
        levels.anchoredPosition = pos;

        // Sibling index 1 puts the pointer after the level's first child. It takes the level
        // text's position, and the text is then hidden so the pointer stands in for the number.
        pointer.SetParent(levelRectTrans);
        pointer.SetSiblingIndex(1);
        pointer.localScale = Vector3.one;
        pointer.localPosition = pointerLocalPos;
        curPick = levelPick;
        curPick.levelText.enabled = false;
        SetPointerHead(levelPick);
        EnableContent(true);
        levelPick.GetComponentInChildren<LevelCupPulsation>().StartPulsation();
    }

    public IEnumerator CenterOnLevel(int levelNumber)
    {
        curPick.GetComponentInChildren<LevelCupPulsation>().StopPulsation();
        scroll.velocity = Vector2.zero;
        RectTransform levelRectTrans = levels.GetChild(levelNumber).GetComponent<RectTransform>();
        // Waits a frame before computing the target, letting layout changes apply.
        yield return null;
        Vector3 pos = SetLevelsPos(levelNumber, levelRectTrans);

        // Slides the content over 0.5 s, then re-enables scrolling and clears selection so the
        // level can be picked again.
        yield return StartCoroutine(Functions.MoveUIObject(levels, levels.anchoredPosition, pos, 0.5f));
        scroll.enabled = true;
        curPick.GetComponentInChildren<LevelCupPulsation>().StartPulsation();
        curPick.DeselectLevel();
    }

    /// <summary>
    /// Centers a middle level with index times spacing minus diff, clamps a level near the right
    /// end so the content's right edge meets the view's, and leaves a left-end level at the start
    /// x. Example: center 400, spacing 200, diff 100, level 5 at x 1100 in 3000-wide content gives
    /// 1100 &gt; 400 and 1900 &gt; 400, so pos.x = -(1000 - 100) = -900. It also sets grid padding
    /// as a side effect.
    /// </summary>
    Vector3 SetLevelsPos(int levelIndex, RectTransform levelRectTrans)
    {
        Vector3 pos = contentStartPos;
        float pointerPos = levelRectTrans.anchoredPosition.x;

        if (pointerPos > screenCenter && levels.sizeDelta.x - pointerPos > screenCenter)
            pos.x = -(levelIndex * levelsDifference - diff);
        else if (levels.sizeDelta.x - pointerPos < screenCenter)
            pos.x = -(levels.sizeDelta.x - screenCenter * 2);

        RectOffset padding = GetPadding(levelIndex, levelRectTrans.sizeDelta.x);
        grid.padding = padding;

        return pos;
    }

    public IEnumerator SetPointerOnPosition(LevelPick level)
    {
        // Scrolling stays off until CenterOnLevel turns it back on.
        scroll.enabled = false;
        RectTransform levelRectTrans = level.GetComponent<RectTransform>();
        RectOffset tempPadding = GetPadding(levelRectTrans.GetSiblingIndex(), levelRectTrans.sizeDelta.x);

        if (curPick != level)
        {
            curPick.GetComponentInChildren<LevelCupPulsation>().StopPulsation();
            prevPick = curPick;
            prevPick.DeselectLevel();
            curPick = level;
            // Pointer travel time grows with level distance, clamped to 2: adjacent levels take
            // 0.2 s, two or more apart take 0.4 s.
            float timeMultiplier = Mathf.Abs(curPick.level - prevPick.level);
            timeMultiplier = Mathf.Clamp(timeMultiplier, 0, 2);

            if (prevPick != null)
            {
                SetLevelSize(prevPick.children, normalscale, 0.1f, false);
                // The previous level shrinks over 0.1 s before its number is shown again.
                yield return new WaitForSeconds(0.1f);

                prevPick.levelText.enabled = true;
                
            }

            // Detached to startParent so it moves independently of either level.
            pointer.SetParent(startParent);
            pointer.localScale = Vector3.one;
            Vector3 pointerPos = level.levelText.transform.position;
            yield return StartCoroutine(Functions.MoveObject(pointer, pointer.position, pointerPos, Vector3.zero, 0.2f * timeMultiplier));
            curPick.levelText.enabled = false;

            SetPointerHead(level);

            pointer.SetParent(level.transform);
            pointer.SetSiblingIndex(1);
            pointer.localScale = Vector3.one;
            SetLevelSize(level.children, bigScale, 0.1f);
            yield return StartCoroutine(Functions.ChangeGridPadding(grid, tempPadding, 0.1f));
            SoundManager.Instance.PlayClip(Sounds.pointer);
        }

        // Shifts content left by index times spacing, and later levels get back 10 percent of
        // level width for the first level's left padding. Example: index 3, spacing 200, width 150
        // gives -600 + 15 = -585. This runs even when the same level is chosen again.
        Vector3 pos = contentStartPos;
        pos.x = -(levelRectTrans.GetSiblingIndex() * levelsDifference);
        if (levelRectTrans.GetSiblingIndex() > 0)
            pos.x += levelRectTrans.sizeDelta.x * 0.1f;
        yield return StartCoroutine(Functions.MoveUIObject(levels, levels.anchoredPosition, pos, 0.5f));

        btn_back.SetActive(false);
        curPick.GetComponentInChildren<LevelCupPulsation>().StartPulsation();
        popup.ShowPopup();
    }

    /// <summary>
    /// Copies the padding but sets left padding only for index 0 and right padding only for
    /// maxLevel, each 10 percent of level width truncated, so width 150 gives 15.
    /// </summary>
    RectOffset GetPadding(int levelIndex, float levelWidth)
    {
        RectOffset newPadding = new RectOffset(grid.padding.left, grid.padding.right, grid.padding.top, grid.padding.bottom);
        newPadding.right = levelIndex == GameData.Instance.maxLevel ? (int)(levelWidth * 0.1f) : 0;
        newPadding.left = levelIndex == 0 ? (int)(levelWidth * 0.1f) : 0;

        return newPadding;
    }

    /// <summary>
    /// Children with an Animator are resized through sizeDelta, multiplied or divided by bigScale,
    /// so 100x50 becomes 120x60 and back. Other children rescale localScale to the given scale.
    /// scale is ignored for animated children and big for the rest.
    /// </summary>
    void SetLevelSize(RectTransform[] levelChildren, Vector3 scale, float time, bool big = true)
    {
        for (int i = 0; i < levelChildren.Length; i++)
        {
            if (levelChildren[i].GetComponent<Animator>())
            {
                Vector3 size = big ? bigScale : new Vector3(1 / bigScale.x, 1 / bigScale.y, 1 / bigScale.z);
                Vector2 newVal = new Vector2(levelChildren[i].sizeDelta.x * size.x, levelChildren[i].sizeDelta.y * size.y);
                StartCoroutine(Functions.ResizeUIObject(levelChildren[i], levelChildren[i].sizeDelta, newVal, time));
            }
            else
                StartCoroutine(Functions.RescaleObject(levelChildren[i], levelChildren[i].localScale, scale, time));
        }
    }

    /// <summary>
    /// A star marks the three challenge levels; otherwise the head follows the level's range. With
    /// monkeyLevels 10 and capybaraLevels 10: 10 gives star, 5 monkey, 15 capybara, 21 star, 25
    /// anteater. The native size is applied because the sprites differ in size.
    /// </summary>
    private void SetPointerHead(LevelPick level)
    {
        if (level.level == GameData.Instance.monkeyLevels || level.level == (GameData.Instance.monkeyLevels + GameData.Instance.capybaraLevels) + 1 || level.level == GameData.Instance.maxLevel)
            pointerHead.sprite = star;

        else if (level.level <= GameData.Instance.monkeyLevels)
            pointerHead.sprite = monkeyHead;

        else if (level.level > GameData.Instance.monkeyLevels && level.level <= (GameData.Instance.monkeyLevels + GameData.Instance.capybaraLevels) + 1)
            pointerHead.sprite = capybaraHead;

        else if (level.level > (GameData.Instance.monkeyLevels + GameData.Instance.capybaraLevels) && level.level <= GameData.Instance.maxLevel)
            pointerHead.sprite = anteaterHead;

        pointerHead.SetNativeSize();
    }

    /// <summary>
    /// levelMapVisible is cleared before ShowRateWindow, since that window is suppressed while the
    /// map is visible.
    /// </summary>
    public void CloseMap()
    {
        GameData.Instance.inMainMenu = true;
        GameData.Instance.levelMapVisible = false;
        menu.ShowRateWindow();
        EnableContent(false);
    }
}
