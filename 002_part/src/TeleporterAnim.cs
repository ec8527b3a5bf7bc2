/*
 * Clears the animator's teleporting bool when this state is exited.
 */
using UnityEngine;

public class TeleporterAnim : StateMachineBehaviour {
	override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		animator.SetBool("teleporting", false);
	}
}
