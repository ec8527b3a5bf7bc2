/*
 * Moves players between paired teleporters while they stay inside this trigger. An active pad with
 * a target sends a stopped player to the same offset on the target at teleport speed. It also
 * animates both pads and plays a sound. An inactive or unpaired pad ends a teleport once the
 * player stops on it, restoring speed 2 and deactivating its target.
 */
using UnityEngine;
using UnityEngine.Networking;

public class TeleporterControl : NetworkBehaviour {

	public GameObject target_teleporter;
	public bool is_active = false;
	public float teleport_speed = 6.0f;

	[Command]
	public void CmdSetActiveState(bool the_state){
		is_active = the_state;
	}

	[Command]
	public void CmdPlayTeleportAnimation(){
		gameObject.GetComponent<Animator> ().SetTrigger ("teleport");
	}

	[ClientRpc]
	public void RpcPlayTeleportAnimation(){
		gameObject.GetComponent<Animator> ().SetTrigger ("teleport");
	}

	void OnTriggerStay2D(Collider2D coll) {

		if (is_active == false || !target_teleporter) {
			if (coll.gameObject.tag == "Player") {

				CharacterMovement player_movement;
				player_movement = coll.gameObject.GetComponent<CharacterMovement> ();

				Vector3 current_position = player_movement.current_position;
				Vector3 target_position = player_movement.target_position;

				// Arrival means the player has reached its destination while still flagged as
				// teleporting.
				if (current_position == target_position &&
					player_movement.is_teleporting == true) {
					
					player_movement.CmdSetTeleportationState (false);
					player_movement.CmdSetMovementSpeed (2f);

					if (target_teleporter) {
						target_teleporter.GetComponent<TeleporterControl> ().CmdSetActiveState (false);
					}
					Debug.Log ("Player arrived at teleporter");
				}

			}
		}

		if (is_active && target_teleporter) {

			if (coll.gameObject.tag == "Player") {

				CharacterMovement player_movement;
				player_movement = coll.gameObject.GetComponent<CharacterMovement> ();

				Vector3 current_position = player_movement.current_position;
				Vector3 target_position = player_movement.target_position;

				// A player is sent only after it has stopped, meaning its current position equals
				// its target position.
				if (current_position == target_position) {

					//vector btw player position and teleporter position

					Vector3 player_vector = current_position - gameObject.transform.position;

					player_movement.CmdSetTeleportationState (true);
					player_movement.CmdSetMovementSpeed (teleport_speed);
					// Keeping the offset from this pad's centre lands the player at the same
					// relative spot, e.g. pad+(0.5,0,0) becomes target+(0.5,0,0).
					player_movement.CmdSetTargetPosition (target_teleporter.transform.position + player_vector);

					gameObject.GetComponent<TeleporterControl> ().RpcPlayTeleportAnimation ();
					target_teleporter.gameObject.GetComponent<TeleporterControl> ().RpcPlayTeleportAnimation ();

					Debug.Log ("Standing on Teleporter");

					// Play sound effect
					GameObject GOEMgr = GameObject.Find("EffectsManager");    
					if (GOEMgr) {
						EffectsManager em_script = GOEMgr.GetComponent<EffectsManager> ();
						// The effects manager range-checks index 2, so with fewer than three clips
						// no sound plays.
						em_script.CmdPlayClip (2);
					}

				}

			}
		}

	}

}
