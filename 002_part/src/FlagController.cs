/*
 * Sets the animator's FlagReady bool once this state is entered.
 */
using UnityEngine;

public class FlagController : StateMachineBehaviour {
	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		animator.SetBool("FlagReady", true);
	}
}
