/*
 * Each enable draws a new random delay of 0.5 to 1.5 s for the cup's pulsing. StartPulsation hands
 * that delay and this Animator to the Pulsator. StopPulsation hides the Pulsator and fires "stop".
 */
using System;
using UnityEngine;

public class LevelCupPulsation : MonoBehaviour
{
    public Pulsator pulsator;
    Animator anim;
    float pulsationDelay;

    void Awake()
    {
        anim = GetComponent<Animator>();
    }

    void OnEnable()
    {
        pulsationDelay = UnityEngine.Random.Range(0.5f, 1.5f);
    }

    public void StartPulsation()
    {
        pulsator.gameObject.SetActive(true);
        pulsator.StartPulsation(pulsationDelay, anim);
    }

    public void StopPulsation()
    {
        pulsator.gameObject.SetActive(false);
        anim.SetTrigger("stop");
    }
}
