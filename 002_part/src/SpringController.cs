/*
 * Acts as a launch pad or a landing pad for players, depending on whether target_position is set.
 * With a target, a player whose current and target positions match is switched to teleporting,
 * given jumpspeed and sent to the target, with an animation trigger and a sound, and the pad then
 * destroys itself. Without one, a teleporting player resting on it is switched back and given
 * speed 2.
 */
using UnityEngine.Networking;
using UnityEngine;

public class SpringController : NetworkBehaviour {

	public GameObject target_position;

	public float jumpspeed = 4;

	void OnTriggerStay2D(Collider2D coll)
	{
		if (target_position) {
				if (coll.gameObject.tag == "Player") {
						CharacterMovement character_movement = coll.gameObject.GetComponent<CharacterMovement> ();
						if (character_movement.current_position == character_movement.target_position) {
								character_movement.CmdSetTeleportationState (true);
								character_movement.CmdSetMovementSpeed (jumpspeed);
								character_movement.CmdSetTargetPosition(target_position.transform.position);
								gameObject.GetComponent<Animator> ().SetTrigger ("teleport");
								Debug.Log ("Standing on Teleporter");
								GameObject effects_manager = GameObject.Find ("EffectsManager");
								if (effects_manager) {
										EffectsManager effects_manager_script = effects_manager.GetComponent<EffectsManager> ();
										effects_manager_script.CmdPlayClip (1);

								}

								// Destroying the pad makes it single-use.
								Destroy (gameObject);
						}
				}
		} else {

						if (coll.gameObject.tag == "Player") {
								CharacterMovement character_movement = coll.gameObject.GetComponent<CharacterMovement> ();
								if (character_movement.current_position == character_movement.target_position && character_movement.is_teleporting) {
										character_movement.CmdSetTeleportationState (false);
										character_movement.CmdSetMovementSpeed (2);
										Debug.Log ("Player arrived at position");
								}
						}
		}
	}
}
