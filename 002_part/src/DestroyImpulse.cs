/*
 * Destroys the animated object's parent when this animator state begins.
 */
using UnityEngine;

public class DestroyImpulse : StateMachineBehaviour {
	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		Destroy(animator.transform.parent.gameObject);
	}
}
