/*
 * On entering this state, asks the object's BlockHitPoints, if present, to spawn an impulse. It
 * then plays effect clip 0 through EffectsManager when that object exists.
 */
using UnityEngine;

public class OnStoneDestroy : StateMachineBehaviour {
	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		var bhp = animator.gameObject.GetComponent<BlockHitPoints>();
		if(bhp) {
			bhp.CmdSpawnImpulse();
		}

		var effects_manager = GameObject.Find("EffectsManager");
		if(effects_manager) {
			var effects_manager_script = effects_manager.GetComponent<EffectsManager>();
			effects_manager_script.CmdPlayClip(0);
		}
	}
}
