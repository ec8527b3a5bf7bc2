/*
 * Builds the lobby UI for the local player and runs the server-side scene changes. On the first
 * Update of the local player object, it reads the client type from ClientSettings. Android clients
 * are set to Player_Lobby and get a password canvas. Every other client gets the role chooser
 * canvas. Each spawned canvas gets this object as client_prefab, so its buttons can reach
 * ClientSettings and this handler. The two Commands run on the server, reset CustomNetManager's
 * bookkeeping and then change scene.
 */
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class ClientHandler : NetworkBehaviour {
	public Canvas chooser_canvas; //Player textfield, choose Role: Player, Gamemaster, Spectator
	public Canvas password_canvas; //Player/Spectator enters password (Android only)
	public Canvas gamemaster_canvas; //Gamemaster is spawned when selected
	private Canvas canvas_instance;
	private bool canvas_loaded;

	private Canvas password_canvas_instance;

	public ClientSettings cs;

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
		// canvas_loaded makes this branch run once, and only on the local player's copy, so remote
		// player objects never build UI.
		if (isLocalPlayer == true && canvas_loaded == false) {
			Debug.Log("Loading Canvas...");
			cs = gameObject.GetComponent<ClientSettings>();

			if(cs.type == ClientSettings.ClientType.Android)
			{
				Debug.Log("Android");
				cs = gameObject.GetComponent<ClientSettings>();
				cs.SetClientType(ClientSettings.ClientType.Player_Lobby);
				spawnPasswordCanvas();

				canvas_loaded = true;
			} else
			{
				canvas_instance = Instantiate(chooser_canvas);
				// Passes this object to the chooser so CanvasConnection's buttons change the type
				// on this object's ClientSettings.
				canvas_instance.GetComponent<CanvasConnection>().client_prefab = gameObject;
				canvas_loaded = true;
			}
			
		}
	}

	public void destroyCanvas()
	{
		// The Unity null check on canvas_instance skips the call when no chooser was spawned, as
		// on Android.
		if (isLocalPlayer == true && canvas_instance) {
			Destroy(canvas_instance.GetComponent<CanvasConnection>().gameObject);
		}
	}

	public void spawnPasswordCanvas()	//used for android
	{
		Debug.Log ("Spawn Password Canvas");
		if (isLocalPlayer == true)
		{
			password_canvas_instance = Instantiate(password_canvas);
			EnterPasswordConnection en = password_canvas_instance.GetComponent<EnterPasswordConnection>();
			en.client_prefab = gameObject;
		}
	}

	public void destroyPasswordCanvas()
	{
		// Expects spawnPasswordCanvas to have run first, because password_canvas_instance is
		// assigned only there.
		if (isLocalPlayer == true) {
			Destroy (password_canvas_instance.GetComponent<EnterPasswordConnection> ().gameObject);
		}
	}

	public void spawnGamemasterCanvas()
	{
		Debug.Log ("Spawn Password Canvas");
		if (isLocalPlayer == true)
		{
			// This local variable is not the canvas_instance field, so destroyCanvas does not
			// remove this canvas.
			Canvas canvas_instance = Instantiate(gamemaster_canvas);
			GamemasterCanvasConnection gcc = canvas_instance.GetComponent<GamemasterCanvasConnection>();
			gcc.client_prefab = gameObject;
		}
	}

	//resets all player slots and loads the play scene
	[Command]
	public void CmdLoadLevel()
	{
		Debug.Log ("Loading Level");
		// Runs on the server and reaches the slot state through the CustomNetManager component on
		// the scene's NetworkManager.
		var networkManager = (NetworkManager)NetworkManager.FindObjectOfType (typeof(NetworkManager));  
		var cnm = networkManager.GetComponent<CustomNetManager>();
		// Clears every slot, both team IP lists and the ten slot flags and IPs for teams a and b,
		// slots 1 to 5, so the play scene starts with all slots free.
		cnm.already_connected.Clear();

		//delete all connections
		cnm.players_left_ips.Clear();
		cnm.players_right_ips.Clear();
		cnm.player_a_01_spawned = false;
		cnm.player_a_02_spawned = false;
		cnm.player_a_03_spawned = false;
		cnm.player_a_04_spawned = false;
		cnm.player_a_05_spawned = false;
		cnm.player_b_01_spawned = false;
		cnm.player_b_02_spawned = false;
		cnm.player_b_03_spawned = false;
		cnm.player_b_04_spawned = false;
		cnm.player_b_05_spawned = false;
		cnm.player_a_01_ip = "";
		cnm.player_a_02_ip = "";
		cnm.player_a_03_ip = "";
		cnm.player_a_04_ip = "";
		cnm.player_a_05_ip = "";
		cnm.player_b_01_ip = "";
		cnm.player_b_02_ip = "";
		cnm.player_b_03_ip = "";
		cnm.player_b_04_ip = "";
		cnm.player_b_05_ip = "";

		networkManager.ServerChangeScene ("Playscene");
	}

	//starts the actual match by switching to the controller scene
	[Command]
	public void CmdStartMatch()
	{
		Debug.Log("Starting Match");
		var networkManager = (NetworkManager)NetworkManager.FindObjectOfType (typeof(NetworkManager));  
		var cnm = networkManager.GetComponent<CustomNetManager>();
		// Unlike CmdLoadLevel, this keeps the slot assignments and team IP lists and clears only
		// already_connected.
		cnm.already_connected.Clear();

		networkManager.ServerChangeScene ("Controller");
	}
}
