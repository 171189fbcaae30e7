/*
 * Static helpers shared by the scenes: a connectivity check, scene loading, board and cup
 * placement, and coroutines that move, scale, resize or fade an object from a start value to an
 * end value. Each interpolating coroutine advances a progress value by frame time divided by the
 * duration until it reaches 1. When the duration is zero or negative, it applies the end value at
 * once. The coroutines have to be run with StartCoroutine by a MonoBehaviour. Of the timed
 * coroutines, all but MoveUIObjectInRealTime and WaitForRealTime step on scaled time, so they
 * freeze while PauseGame holds timeScale at 0.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Functions
{
    #region Connection

    // Check internet connection
    public static IEnumerator CheckInternetConnection(System.Action<bool> action)
    {
        WWW www = new WWW("http://google.com");
        yield return www;
        if (www.error != null)
        {
            action(false);
        }
        else
        {
            action(true);
        }
    }

    #endregion

    #region Scenes

    public static void LoadGame()
    {
        SceneManager.LoadScene("gameScene");
    }

    public static void LoadMainMenu()
    {
        SceneManager.LoadScene("mainMenu");
    }

    public static void LoadShop()
    {
        SceneManager.LoadScene("shop");
    }

    public static void LoadAchievements()
    {
        SceneManager.LoadScene("achievements");
    }

    public static void LoadLoading()
    {
        // The flag is set before switching scenes, so it is already set in GameData when the
        // loading scene starts.
        GameData.Instance.loadGame = true;
        SceneManager.LoadScene("loading");
    }

    #endregion

    public static void RateApp()
    {
        Application.OpenURL("market://details?id=APP_ID_PLACEHOLDER");
    }

    #region GameScene

    #region CupsMixer

    /// <summary>
    /// Clears the list, then adds only active children in sibling order; inactive cups are left
    /// out, so CupsMixer never swaps a hidden cup.
    /// </summary>
    public static void AddChildrenToList(RectTransform parent, List<RectTransform> listOfChildren)
    {
        listOfChildren.Clear();
        for (int i = 0; i < parent.childCount; i++)
        {
            GameObject childObj = parent.GetChild(i).gameObject;
            if (childObj.activeSelf)
            {
                listOfChildren.Add(childObj.GetComponent<RectTransform>());
            }

        }
    }

    #endregion

    /// <summary>
    /// Toggles between 1 and 0; any other scale, such as 0.5, goes to 1.
    /// </summary>
    public static void PauseGame()
    {
        if (Time.timeScale == 1)
        {
            Time.timeScale = 0;
        }
        else
        {
            Time.timeScale = 1;
        }
    }

    public static string BoostDescription()
    {
        return MultiLangauge.Instance.Get("BoostSlowMoDescription");
    }

    /// <summary>
    /// The sprite's pivot in pixels divided by its height in pixels gives a 0 to 1 pivot: 50 px up
    /// a 200 px sprite gives 0.25, so the RectTransform pivots where the sprite does; SetNativeSize
    /// runs first so the rect matches the sprite.
    /// </summary>
    public static void SetBoard(Image board, string _name)
    {
        board.sprite = SpritesReferences.Instance.GetBoard(_name);
        board.SetNativeSize();
        Sprite mysprite = board.sprite;

        float pivotYposNorm = mysprite.pivot.y / (mysprite.bounds.size.y * mysprite.pixelsPerUnit);
        Vector2 pivotNormRect = new Vector2(0.5f, pivotYposNorm);

        board.rectTransform.pivot = pivotNormRect;
        board.rectTransform.anchoredPosition = new Vector2(0, 160);
    }

    /// <summary>
    /// Random.Range with integers excludes the upper bound, so every index is reachable; an empty
    /// array throws.
    /// </summary>
    public static RectTransform GetRandomCups(RectTransform[] cups)
    {
        return cups[Random.Range(0, cups.Length)];
    }

    /// <summary>
    /// The cup is parented to the place only to compute its offset: its y is set to minus the
    /// image's anchored y times its scale, e.g. 40 × 1.5 gives −60, which puts the image on the
    /// place's origin. Reparenting to parent keeps that world position.
    /// </summary>
    public static void SetCupInPlace(RectTransform cup, CupPlace place, Transform parent)
    {
        cup.gameObject.SetActive(true);
        RectTransform cupImageRectTransform = cup.GetComponentInChildren<Cup>().CupRectTrans;

        cup.SetParent(place.transform);
        Vector3 newPos = Vector3.zero;
        newPos.y -= cupImageRectTransform.anchoredPosition.y * cupImageRectTransform.localScale.y;
        cup.anchoredPosition = newPos;

        cup.SetParent(parent);

        cup.localScale = Vector3.one * place.CupScale(cupImageRectTransform.sizeDelta.x);
    }

    /// <summary>
    /// Parses the text after the first four characters of cupInGame as an index and looks for the
    /// cup whose cupType reads "cup" plus that index plus one, e.g. an index of 2 looks for cup3;
    /// returns null when none matches, and int.Parse throws if the text is not a number.
    /// </summary>
    public static GameObject GetProperCup(Cup[] cups)
    {
        int i = int.Parse(GameData.Instance.cupInGame.Remove(0, 4));
        string cupName = "cup" + (i + 1).ToString();
        for (int j = 0; j < cups.Length; j++)
        {
            if (cups[j].cupType.ToString() == cupName)
            {
                return cups[j].gameObject;
            }
        }

        return null;
    }
    #endregion

    #region Rescaling & moveing
    /// <summary>
    /// Lerp clamps its factor to 1, so the frame that overshoots still lands exactly on the end
    /// value; with time 0.5 the rate is 2 and at 60 fps about 30 frames pass.
    /// </summary>
    public static IEnumerator RescaleObject(Transform rescaledObject, Vector3 startScale, Vector3 endScale, float time)
    {
        if (time > 0)
        {
            float i = 0;
            float rate = 1 / time;

            while (i < 1.0f)
            {
                i += Time.deltaTime * rate;

                Vector3 currentsScale = Vector3.Lerp(startScale, endScale, i);

                rescaledObject.localScale = currentsScale;

                yield return null;
            }
        }
        else
        {
            rescaledObject.localScale = endScale;
        }

    }

    public static IEnumerator MoveObjectLocaly(Transform objectToMove, Vector3 startPos, Vector3 endPos, Vector3 bending, float time)
    {
        if (time > 0)
        {
            float i = 0;
            float rate = 1 / time;

            while (i < 1.0f)
            {
                i += Time.deltaTime * rate;

                Vector3 currentPos = Vector3.Lerp(startPos, endPos, i);
                // Adds an arc to y that is 0 at both ends and peaks at the midpoint: bending.y of
                // 1 lifts the object 100 units and −1 lowers it; Clamp01 keeps the overshooting
                // last frame at sin(π), so the arc adds practically nothing there.
                currentPos.y += bending.y * Mathf.Sin(Mathf.Clamp01(i) * Mathf.PI) * 100f;

                objectToMove.localPosition = currentPos;

                yield return null;
            }
        }
        else
        {
            objectToMove.localPosition = endPos;
        }

    }

    /// <summary>
    /// Same arc as MoveObjectLocaly but in world space, so the 100-unit lift is in world units.
    /// </summary>
    public static IEnumerator MoveObject(Transform objectToMove, Vector3 startPos, Vector3 endPos, Vector3 bending, float time)
    {
        if (time > 0)
        {
            float i = 0;
            float rate = 1 / time;

            while (i < 1.0f)
            {
                i += Time.deltaTime * rate;

                Vector3 currentPos = Vector3.Lerp(startPos, endPos, i);
                currentPos.y += bending.y * Mathf.Sin(Mathf.Clamp01(i) * Mathf.PI) * 100f;

                objectToMove.position = currentPos;

                yield return null;
            }
        }
        else
        {
            objectToMove.position = endPos;
        }

    }

    public static IEnumerator MoveUIObject(RectTransform objectToMove, Vector2 startPos, Vector2 endPos, float time)
    {
        if (time > 0)
        {
            float i = 0.0f;
            float rate = 1 / time;

            while (i < 1.0f)
            {
                i += Time.deltaTime * rate;

                Vector2 currentPos = Vector2.Lerp(startPos, endPos, i);

                objectToMove.anchoredPosition = currentPos;

                yield return null;
            }
        }
        else
        {
            objectToMove.anchoredPosition = endPos;
        }

    }

    public static IEnumerator MoveUIObjectInRealTime(RectTransform objectToMove, Vector2 startPos, Vector2 endPos, float time)
    {
        if (time > 0)
        {
            float i = 0.0f;
            float rate = 1 / time;

            while (i < 1.0f)
            {
                i += Time.unscaledDeltaTime * rate;

                Vector2 currentPos = Vector2.Lerp(startPos, endPos, i);

                objectToMove.anchoredPosition = currentPos;

                yield return null;
            }
        }
        else
        {
            objectToMove.anchoredPosition = endPos;
        }

    }
    
    public static IEnumerator ResizeUIObject(RectTransform objectToResize, Vector2 startSize, Vector2 endSize, float time)
    {
        if (time > 0)
        {
            float i = 0;
            float rate = 1 / time;

            while (i < 1.0f)
            {
                i += Time.deltaTime * rate;

                Vector2 currentSize = Vector2.Lerp(startSize, endSize, i);

                objectToResize.sizeDelta = currentSize;

                yield return null;
            }
        }
        else
        {
            objectToResize.sizeDelta = endSize;
        }
    }
    #endregion

    #region UI alpha

    public static IEnumerator ChangeUIImageAlpha(Image image, float startValue, float endValue, float time)
    {
        // The colour is read once at the start and only its alpha changes, so any change to the
        // colour's other channels during the fade is overwritten each frame.
        Color col = image.color;

        if (time > 0)
        {

            float i = 0f;
            float rate = 1 / time;

            while (i < 1.0f)
            {
                i += Time.deltaTime * rate;

                float alpha = Mathf.Lerp(startValue, endValue, i);
                col.a = alpha;
                image.color = col;

                yield return null;
            }
        }
        else
        {
            col.a = endValue;
            image.color = col;
        }
    }

    public static IEnumerator ChangeUITextAlpha(Text text, float startValue, float endValue, float time)
    {
        Color col = text.color;

        if (time > 0)
        {

            float i = 0f;
            float rate = 1 / time;

            while (i < 1.0f)
            {
                i += Time.deltaTime * rate;

                float alpha = Mathf.Lerp(startValue, endValue, i);
                col.a = alpha;
                text.color = col;

                yield return null;
            }
        }
        else
        {
            col.a = endValue;
            text.color = col;
        }
    }
    #endregion

    #region Grid Spacing and Padding

    public static IEnumerator ChangeGridPadding(GridLayoutGroup grid, RectOffset offset, float time)
    {
        if (time > 0)
        {
            float i = 0;
            float rate = 1 / time;

            while (i < 1.0f)
            {
                i += Time.deltaTime * rate;

                // Each frame lerps from the current padding rather than the starting one, so with
                // a growing factor the padding eases toward the target and reaches it once the
                // factor hits 1; the cast to int truncates intermediate values.
                RectOffset tempPadding = new RectOffset(grid.padding.left, grid.padding.right, grid.padding.top, grid.padding.bottom);

                tempPadding.left = (int)Mathf.Lerp(tempPadding.left, offset.left, i);
                tempPadding.right = (int)Mathf.Lerp(tempPadding.right, offset.right, i);
                tempPadding.top = (int)Mathf.Lerp(tempPadding.top, offset.top, i);
                tempPadding.bottom = (int)Mathf.Lerp(tempPadding.bottom, offset.bottom, i);

                grid.padding = tempPadding;

                yield return null;
            }
        }
        else
        {
            RectOffset tempPadding = new RectOffset(grid.padding.left, grid.padding.right, grid.padding.top, grid.padding.bottom);

            tempPadding.left = offset.left;
            tempPadding.right = offset.right;
            tempPadding.top = offset.top;
            tempPadding.bottom = offset.bottom;

            grid.padding = tempPadding;
        }

    }

    #endregion

    #region Enable or disable canvas group
    /// <summary>
    /// Disabling turns interactable off before fading out, and enabling turns it on only after
    /// fading in, so the group takes no input while fading in. Alpha lerps from its current value,
    /// easing toward the target.
    /// </summary>
    public static IEnumerator EnableCanvasGroup(CanvasGroup canv, float time, bool enable)
    {
        float endAlphaValue = enable ? 1 : 0;
        if (time > 0)
        {
            if (!enable)
            {
                canv.interactable = false;
            }
            float i = 0;
            float rate = 1 / time;

            while (i < 1.0f)
            {
                i += Time.deltaTime * rate;

                canv.alpha = Mathf.Lerp(canv.alpha, endAlphaValue, i);

                yield return null;
            }
            if (enable)
            {
                canv.interactable = true;
            }
        }
        else
        {
            canv.interactable = enable;
            canv.alpha = endAlphaValue;
        }
    }
    #endregion

    #region Wait for animation

    public static IEnumerator WaitForTriggeredAnimationComplete(Animator anim, string triggerName)
    {
        anim.SetTrigger(triggerName);
        // Waiting to the end of the frame gives the Animator a chance to act on the trigger before
        // the current state on layer 0 is read; that state's length is then waited in scaled
        // seconds.
        yield return new WaitForEndOfFrame();

        yield return new WaitForSeconds(anim.GetCurrentAnimatorStateInfo(0).length);
    }

    /// <summary>
    /// Same wait as the trigger version, driven by a bool parameter.
    /// </summary>
    public static IEnumerator WaitForBooleanAnimationComplete(Animator anim, string triggerName, bool parameter)
    {
        anim.SetBool(triggerName, parameter);
        yield return new WaitForEndOfFrame();

        yield return new WaitForSeconds(anim.GetCurrentAnimatorStateInfo(0).length);
    }
    #endregion

    #region Waits

    /// <summary>
    /// Compares against realtimeSinceStartup, so the delay runs out on schedule even at timeScale
    /// 0.
    /// </summary>
    public static IEnumerator WaitForRealTime(float delay)
    {
        float pauseEndTime = Time.realtimeSinceStartup + delay;
        while (Time.realtimeSinceStartup < pauseEndTime)
        {
            yield return null;
        }
    }
    #endregion
}
