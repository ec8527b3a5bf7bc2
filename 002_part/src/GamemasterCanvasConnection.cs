/*
 * Relays two UI actions to network commands: loading a level through the ClientHandler on
 * client_prefab, and starting the match through the MatchManager object found by name.
 */
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class GamemasterCanvasConnection : NetworkBehaviour

{
	public GameObject client_prefab;

	public void LoadLevel()
	{
		ClientHandler client_handler = client_prefab.GetComponent<ClientHandler> ();
		client_handler.CmdLoadLevel ();
	}
	public void StartMatch()
	{
		GameObject match_manager = GameObject.Find ("MatchManager");
		MatchManager match_manager_script = match_manager.GetComponent<MatchManager> ();
		match_manager_script.CmdSetMatchStarted (true);
	}
}
