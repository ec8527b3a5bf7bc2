using UnityEngine;

public class OnStoneDestroy : StateMachineBehaviour {
	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		// Spawns the impulse only when the stone carries BlockHitPoints, then plays clip 0 if
		// EffectsManager exists.
		var bhp = animator.gameObject.GetComponent<BlockHitPoints>();
		if(bhp) {
			bhp.CmdSpawnImpulse();
		}

		var el = GameObject.Find("EffectsManager");
		if(el) {
			var ef = el.GetComponent<EffectsManager>();
			ef.CmdPlayClip(0);
		}
	}
}
