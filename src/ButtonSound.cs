/*
 * Plays the configured sound through SoundManager whenever the Button on the same object is
 * clicked, using a listener added in Awake.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

[RequireComponent(typeof(Button))]
public class ButtonSound : MonoBehaviour
{
    public Sounds sound;

    Button btn;

    void Awake()
    {
        btn = GetComponent<Button>();
        btn.onClick.AddListener(() => { PlayButtonSound(); });
    }

    public void PlayButtonSound()
    {
        SoundManager.Instance.PlayClip(sound);
    }
}
