/*
 * Entering this animator state plays effect clip 0 through the scene object named EffectsManager,
 * if it exists.
 */
using UnityEngine;

public class PlayExplosion : StateMachineBehaviour {
	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		var effects_manager = GameObject.Find("EffectsManager");
		if(effects_manager) {
			var effects_manager_script = effects_manager.GetComponent<EffectsManager>();
			effects_manager_script.CmdPlayClip(0);
		}
	}
}
