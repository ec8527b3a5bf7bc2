using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class CanvasConnection : NetworkBehaviour {
	//communicates between Canvas and ClientSettings
	public GameObject client_prefab;

	//communicates between Canvas and Client so a Player can pick class between Spectator, Player or Gamemaster
	public void set_client_to_spectator_left()
	{
		// client_prefab must already point at the local player object; ClientHandler assigns it
		// when it spawns this canvas.
		ClientSettings client_settings = client_prefab.GetComponent<ClientSettings> ();
		client_settings.SetClientType (ClientSettings.ClientType.Spectator_Left);
	}

	public void set_client_to_spectator_right()
	{
		ClientSettings client_settings = client_prefab.GetComponent<ClientSettings> ();
		client_settings.SetClientType (ClientSettings.ClientType.Spectator_Right);
	}


	public void set_client_to_gamemaster()
	{
		ClientSettings client_settings = client_prefab.GetComponent<ClientSettings> ();
		client_settings.SetClientType (ClientSettings.ClientType.Gamemaster);
	}

	public void set_client_to_player()
	{
		ClientSettings client_settings = client_prefab.GetComponent<ClientSettings> ();
		// Choosing Player only moves the client into the lobby type; no team side is picked here.
		client_settings.SetClientType (ClientSettings.ClientType.Player_Lobby);
	}
}
