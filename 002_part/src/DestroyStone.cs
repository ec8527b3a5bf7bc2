/*
 * Destroys the animated object itself when this animator state begins.
 */
using UnityEngine;

public class DestroyStone : StateMachineBehaviour {
	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		Destroy(animator.transform.gameObject);
	}
}
