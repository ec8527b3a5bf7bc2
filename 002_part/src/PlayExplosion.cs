using UnityEngine;

public class PlayExplosion : StateMachineBehaviour {
	/// <summary>
	/// Plays clip 0 on state entry, the same clip as stone destruction.
	/// </summary>
	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		var el = GameObject.Find("EffectsManager");
		if(el) {
			var ef = el.GetComponent<EffectsManager>();
			ef.CmdPlayClip(0);
		}
	}
}
