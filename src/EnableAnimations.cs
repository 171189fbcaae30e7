/*
 * Turns the listed Animators off while this object is enabled and back on when it is disabled.
 */
using UnityEngine;

public class EnableAnimations : MonoBehaviour
{
    public Animator[] anims;

    void OnEnable ()
    {
        EnableAnims(false);
	}

    void OnDisable()
    {
        EnableAnims(true);

    }

    void EnableAnims(bool enable)
    {
        for (int i = 0; i < anims.Length; i++)
        {
            anims[i].enabled = enable;
        }
    }
}
