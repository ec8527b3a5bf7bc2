/*
 * Provides server commands that set match state on scripts found by tag. They start the match and
 * spawn a countdown, flag players as ready or winning, or mark them to disconnect. Each command
 * searches by tag when it is called, so only objects present at that moment are changed.
 */
using UnityEngine;
using UnityEngine.Networking;

public class MatchManager : NetworkBehaviour {

	[SyncVar] public bool match_started = false;

	public GameObject countdown_object;

	[Command]
	public void CmdSetMatchStarted(bool boolean){
		match_started = boolean;

		// Spawning on the server also creates the countdown on clients; it is placed at (1,1,1).
		GameObject my_countdown = Instantiate (countdown_object, Vector3.one, Quaternion.identity);
		NetworkServer.Spawn (my_countdown);

		foreach (GameObject each_flag in GameObject.FindGameObjectsWithTag("Flag")){
			FlagDriver flag_script;
			flag_script = each_flag.GetComponent<FlagDriver> ();
			// Flags always receive true here, whatever value the command was given.
			flag_script.match_started = true;
		}


	}

	[Command]
	public void CmdSetPlayersReady(bool ready_state){

		foreach (GameObject each_player in GameObject.FindGameObjectsWithTag("Player")){
			CharacterMovement each_movement_script;
			each_movement_script = each_player.GetComponent<CharacterMovement> ();
			// Players take the ready state as their own match_started value, separate from this
			// object's field.
			each_movement_script.match_started = ready_state;
		}

	}

	[Command]
	public void CmdSetPlayersWin(bool win_state){

		foreach (GameObject each_player in GameObject.FindGameObjectsWithTag("Player")){
			CharacterMovement each_movement_script;
			each_movement_script = each_player.GetComponent<CharacterMovement> ();
			each_movement_script.win_animation = win_state;
		}

	}

	[Command]
	public void CmdDisconnectPlayers(){

		foreach (GameObject each_player in GameObject.FindGameObjectsWithTag("Player")){
			CharacterMovement each_movement_script;
			each_movement_script = each_player.GetComponent<CharacterMovement> ();
			each_movement_script.should_disconnect = true;
		}

	}

}
