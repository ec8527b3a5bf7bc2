using UnityEngine;

public class PyramidSoundManager : StateMachineBehaviour {
	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		// Plays clip 5 on state entry.
		var el = GameObject.Find("EffectsManager");
		if(el) {
			var ef = el.GetComponent<EffectsManager>();
			ef.CmdPlayClip(5);
		}
	}
}
