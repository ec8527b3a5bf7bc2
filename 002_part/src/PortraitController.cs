/*
 * On entering this state, sets CharacterReady on the flag animator held by the object's
 * FlagWatcher, if it has one.
 */
using UnityEngine;

public class PortraitController : StateMachineBehaviour {

	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		var fw = animator.gameObject.GetComponent<FlagWatcher>();
		if(fw) {
			fw.flag_animator.SetBool("CharacterReady", true);
		}
	}
}
