/*
 * Each enable picks a random delay of 0.5 to 1.5 s and loops forever: wait, then run
 * Functions.WaitForTriggeredAnimationComplete with the "start" trigger. Disabling ends the loop,
 * and re-enabling restarts it with a new delay.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ObjectPulsation : MonoBehaviour {

    float pulsationDelay;
    Animator anim;

    void Awake()
    {
        anim = GetComponent<Animator>();
    }

    private void OnEnable()
    {
        pulsationDelay = UnityEngine.Random.Range(0.5f, 1.5f);
        StartCoroutine(Pulsation());
    }

    IEnumerator Pulsation()
    {
        for (; ; )
        {
            yield return new WaitForSeconds(pulsationDelay);
            yield return StartCoroutine(Functions.WaitForTriggeredAnimationComplete(anim, "start"));
        }
    }
}
