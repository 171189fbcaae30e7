using UnityEngine;

/// <summary>
/// Needs a CupHolder on the animator's object or one of its parents.
/// </summary>
public class FinishExplosionOnCup : StateMachineBehaviour {

	// OnStateExit is called when a transition ends and the state machine finishes evaluating this state
	override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {

        animator.GetComponentInParent<CupHolder>().ReparentCupHolder();
    }
}
