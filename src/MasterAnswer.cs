/*
 * Speech bubble that, on each enable, shows a random localized answer split at "|" into two lines,
 * shrinks the first line when the second is too wide, and hides itself after three seconds.
 * Answers are drawn without repeats until the pool runs out, then the pool is refilled.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MasterAnswer : MonoBehaviour
{
    public Text text1;
    public Text text2;
    public string[] masterAnswers;

    RectTransform rectTrans;
    RectTransform text1Rect;
    RectTransform text2Rect;
    float showTime = 3f;
    string[] separators = { "|" };
    List<string> tmpMasterAnswers = new List<string>();
    float scaleValue = 0.85f;

    void Awake()
    {
        rectTrans = GetComponent<RectTransform>();
        text1Rect = text1.GetComponent<RectTransform>();
        text2Rect = text2.GetComponent<RectTransform>();
    }

    void OnEnable()
    {
        StartCoroutine(ShowAnswer());
    }

    IEnumerator ShowAnswer()
    {
        string answer = GetRandomAnswer();
        // Each translation must hold two non-empty parts around "|": the first goes to text1, the
        // second to text2.
        string[] phrases = answer.Split(separators, StringSplitOptions.RemoveEmptyEntries);
        text1.text = phrases[0];
        text2.text = phrases[1];

        // Waiting for the end of the frame lets the Text rects take the new strings' sizes.
        yield return new WaitForEndOfFrame();
        // Example: box 1000 gives maxValue 850, and text2 at 1020 gives bigPart 0.2, so scale =
        // (0.85 + 1 - 0.2) / 2 = 0.825.
        if (text2Rect.sizeDelta.x > rectTrans.sizeDelta.x * scaleValue)
        {
            var maxValue = rectTrans.sizeDelta.x * scaleValue;
            var textValue = text2Rect.sizeDelta.x;
            var bigPart = (textValue / maxValue) - 1;
            var scale = (scaleValue + 1 - bigPart) / 2;
            text1Rect.localScale = Vector3.one * scale;
        }
        else
        {
            text1Rect.localScale = Vector3.one;
        }

        yield return new WaitForSeconds(showTime);

        gameObject.SetActive(false);
    }

    /// <summary>
    /// Refills when the pool is empty and removes the picked key, so each answer appears once per
    /// cycle. It returns the key's translation.
    /// </summary>
    string GetRandomAnswer()
    {
        if (tmpMasterAnswers.Count == 0)
            tmpMasterAnswers.AddRange(masterAnswers);

        string answer = tmpMasterAnswers[UnityEngine.Random.Range(0, tmpMasterAnswers.Count)];
        tmpMasterAnswers.Remove(answer);
        return MultiLangauge.Instance.Get(answer);
    }
}
