/*
 * Each enable sets the Animator bool "anim" by coin flip, which picks one of two animations at
 * random.
 */
using UnityEngine;

public class Gepardogrys : MonoBehaviour {

	Animator animator;

	void Awake () {
        animator = GetComponent<Animator>();
	}

    private void OnEnable()
    {
        float val = UnityEngine.Random.Range(0f, 1f);
        animator.SetBool("anim", val > 0.5f);
    }
}
