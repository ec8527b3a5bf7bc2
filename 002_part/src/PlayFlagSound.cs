using UnityEngine;

public class PlayFlagSound : StateMachineBehaviour {
	/// <summary>
	/// Plays clip 8 on state entry.
	/// </summary>
	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		var el = GameObject.Find("EffectsManager");
		if(el) {
			var ef = el.GetComponent<EffectsManager>();
			ef.CmdPlayClip(8);
		}
	}
}
