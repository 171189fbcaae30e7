/*
 * Deactivates its own object once its ParticleSystem stops playing, checked every frame.
 */
using UnityEngine;

public class ParticleDisabler : MonoBehaviour {

    ParticleSystem ps;
    void Awake()
    {
        ps = GetComponent<ParticleSystem>();
    }

	void Update () {
        if (!ps.isPlaying)
            gameObject.SetActive(false);
	}
}
