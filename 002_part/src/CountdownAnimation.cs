/*
 * On entry, plays effect clip 3 through EffectsManager if that object exists. On each update, bobs
 * the object vertically and reapplies its scale.
 */
using UnityEngine;

public class CountdownAnimation : StateMachineBehaviour {
	public float shake_speed;
	public float shake_distance = 1f;
	public Vector3 scale = Vector3.one;
	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		var effects_manager = GameObject.Find("EffectsManager");
		if (effects_manager) {
			var effects_manager_script = effects_manager.GetComponent<EffectsManager>();
			effects_manager_script.CmdPlayClip(3);
		}
	}

	 override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		// Sin ranges from -1 to 1, so with shake_distance 1 the target is up to one unit away, but
		// MoveTowards moves at most 0.1 per update.
		var rise = Mathf.Sin(Time.time * shake_speed)*shake_distance;
		var new_pos = animator.gameObject.transform.position;
		new_pos.y += rise;
		animator.gameObject.transform.position = Vector3.MoveTowards(animator.gameObject.transform.position, new_pos, 0.1f);

		animator.gameObject.transform.localScale = scale;
	}

}
