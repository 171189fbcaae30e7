using System.Collections;
using UnityEngine;

/// <summary>
/// Pulses a level's cup the way ObjectPulsation pulses its object, until this object is switched off.
/// </summary>
public class Pulsator : MonoBehaviour
{
    public void StartPulsation(float delay, Animator anim)
    {
        StopAllCoroutines();
        StartCoroutine(Pulsation(delay, anim));
    }

    IEnumerator Pulsation(float delay, Animator anim)
    {
        for (; ; )
        {
            yield return new WaitForSeconds(delay);
            yield return StartCoroutine(Functions.WaitForTriggeredAnimationComplete(anim, "start"));
        }
    }
}
