using UnityEngine.Networking;
using UnityEngine;

public class SpringController : NetworkBehaviour {

	public GameObject target_position;

	public float jumpspeed = 4;

	void OnTriggerStay2D(Collider2D coll)
	{
		// A spring with a target launches; one without a target is a landing pad that resets the
		// arrival state.
		if (target_position) {
				if (coll.gameObject.tag == "Player") {
						CharacterMovement tmp = coll.gameObject.GetComponent<CharacterMovement> ();
						Vector3 p1 = tmp.current_position;
						Vector3 p2 = tmp.target_position;
						// Only launches a player standing still, not one passing through mid-move.
						if (p1 == p2) {
								tmp.CmdSetTeleportationState (true);
								tmp.CmdSetMovementSpeed (jumpspeed);
								tmp.CmdSetTargetPosition(target_position.transform.position);
								gameObject.GetComponent<Animator> ().SetTrigger ("teleport");
								Debug.Log ("Standing on Teleporter");
								GameObject effects_manager = GameObject.Find ("EffectsManager");
								if (effects_manager) {
										EffectsManager effects_manager_script = effects_manager.GetComponent<EffectsManager> ();
										effects_manager_script.CmdPlayClip (1);

								}

								// Single use: the spring disappears after launching.
								Destroy (gameObject);
						}
				}
		} else {

						if (coll.gameObject.tag == "Player") {
								CharacterMovement tmp = coll.gameObject.GetComponent<CharacterMovement> ();
								Vector3 p1 = tmp.current_position;
								Vector3 p2 = tmp.target_position;
								// is_teleporting limits the reset to players who were launched,
								// restoring normal speed 2.
								if (p1 == p2 && tmp.is_teleporting) {
										tmp.CmdSetTeleportationState (false);
										tmp.CmdSetMovementSpeed (2);
										Debug.Log ("Player arrived at position");
								}
						}
		}
	}
}
