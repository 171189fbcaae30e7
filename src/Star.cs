/*
 * Plays a star's appearance through Animator triggers, either with a sound or after a delay, and
 * can loop a show-then-spin cycle. The loop coroutine sets a flag that Update reads to rotate the
 * star one full turn.
 */
using UnityEngine;
using System.Collections;

public class Star : MonoBehaviour {

	public Sounds starSound;

	private Animator anim;
	private Transform trans;

	private bool rotate;
	private float rotateTime=1f;
	private float rotateAngle=360f;
	private Vector3 rotateAxis=new Vector3(0,0,1);

	// Use this for initialization
	void Awake () {
		anim=GetComponent<Animator>();
		trans=transform;
	}

	public IEnumerator StartStarAnimationWithDealy(){
		// The delay is picked once per coroutine run and reused for both waits in every cycle.
		float delayTime=Random.Range(0f,2f);

		while(true){
			yield return new WaitForSeconds(delayTime);
			yield return StartCoroutine(Functions.WaitForTriggeredAnimationComplete(anim,"start"));
			yield return new WaitForSeconds(delayTime);
			rotate=true;
			// With 360 degrees spread over rotateTime seconds, the star makes exactly one full
			// turn before the flag clears.
			yield return new WaitForSeconds(rotateTime);
			rotate=false;
		}
	}

	public void ShowStar(){
		SoundManager.Instance.PlayClip(starSound);
		anim.SetTrigger("start");
	}

	public void ShowStarInstant(float delay){
		StartCoroutine(StartAnimatorWithDelay(delay, "instant"));
	}
	IEnumerator StartAnimatorWithDelay(float delay,string paramName){
		yield return new WaitForSeconds(delay);
		anim.SetTrigger(paramName);
	}

	void Update(){
		if(rotate){
			// Rotating about its own position spins the star in place rather than moving it.
			transform.RotateAround(trans.position, rotateAxis, rotateAngle * Time.deltaTime/rotateTime);
		}
	}
}
