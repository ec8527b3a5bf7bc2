/*
 * Works out each connected client's role in the match and, on the server, spawns the character for
 * that role. The server writes the type SyncVar, and the local player's copy of this object reacts
 * in Update by calling SetClientType once. That call changes this client's UI (canvases, spectator
 * cameras, the network HUD) and then sends the type back through CmdSetClientType. A lobby player
 * gets a password canvas, and SetPassword passes the entry to CmdSetPassword, which compares it on
 * the server with the team passwords held by CustomNetManager and asks for Player_Left or
 * Player_Right. CmdSetClientType records spectator and gamemaster connections. For team players it
 * fills one of five slots per team in CustomNetManager, and it reuses a slot when the client's
 * address matches one already stored there.
 */
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;


/// <summary>
/// Sits on the player object of each connection; the server reads that connection's address,
/// connection id and player controller id through net_ident.
/// </summary>
public class ClientSettings : NetworkBehaviour {


	public GameObject character_prefab;
	/// <summary>
	/// These are slot prefabs: A_01 to A_05 are used for the five Player_Left slots and B_01 to
	/// B_05 for the five Player_Right slots, one prefab per slot index held in CustomNetManager.
	/// </summary>
	public GameObject character_A_01_prefab;
	public GameObject character_A_02_prefab;
	public GameObject character_A_03_prefab;
	public GameObject character_A_04_prefab;
	public GameObject character_A_05_prefab;
	public GameObject character_B_01_prefab;
	public GameObject character_B_02_prefab;
	public GameObject character_B_03_prefab;
	public GameObject character_B_04_prefab;
	public GameObject character_B_05_prefab;

	//some client base stuff
	public NetworkIdentity net_ident;
	public NetworkConnection ncon;
	/// <summary>
	/// Set once SetClientType has run, so Update does not repeat the UI setup every frame.
	/// </summary>
	public bool has_type = false;

	/// <summary>
	/// These are the roles a client can hold; Player_Lobby is the state in which the password
	/// canvas is shown, before a team password is accepted.
	/// </summary>
	public enum ClientType
	{
		None,
		Gamemaster,
		Spectator_Left,
		Spectator_Right,
		Player_Lobby,
		Player_Left,
		Player_Right,
		Android
	}

	/// <summary>
	/// Written on the server and replicated to clients; the local player's Update acts when this
	/// value first leaves None.
	/// </summary>
	[SyncVar]
	public ClientType type = ClientType.None;
	/// <summary>
	/// SyncVars flow from server to client, so the server's copy, written in CmdSetPassword, is the
	/// value PasswordAllowsType compares with the team passwords.
	/// </summary>
	[SyncVar]
	public string password = string.Empty;

	[SyncVar]
	public short pId;


	//Awake is called before Start
	public void Awake () {
	// Cached because CmdSetClientType reads connectionToClient and playerControllerId from it on
	// the server.
	net_ident = gameObject.GetComponent<NetworkIdentity>();

	}

	// Update is called once per frame
	public void Update () {
		// Only the copy that belongs to this client sets up the UI; copies of other players'
		// objects on the same machine are skipped.
		if(isLocalPlayer == true)
		{
			// Runs the setup once, after the synced type first arrives. For example, a client
			// whose type syncs to Gamemaster calls SetClientType(Gamemaster) on the first frame it
			// sees that value. Because has_type then stays true, later changes of type, such as
			// Player_Lobby becoming Player_Left after a password, do not run it again.
			if(type != ClientType.None && has_type == false)
			{
				SetClientType(type);
				has_type = true;
			}

		}
		
	}

	/// <summary>
	/// Client entry point for the password. It stores the password locally and sends it to the
	/// server, which alone holds the team passwords.
	/// </summary>
	public void SetPassword(string the_password)
	{
		Debug.Log ("CS: Setting Password");
		// This is only a local write; the SyncVar later replaces it with the server's value.
		password = the_password;
		// The comparison with the team passwords happens only on the server, in CmdSetPassword.
		CmdSetPassword(the_password);

	}

	// The server hides the password canvas once the password matches a team.
	[ClientRpc]
	public void RpcPasswordAccepted()
	{
		// Runs on each client copy of this object and needs a ClientHandler on the same
		// GameObject.
		gameObject.GetComponent<ClientHandler>().destroyPasswordCanvas();
	}

	/// <summary>
	/// Runs on the server for the calling client's object.
	/// </summary>
	[Command]
	public void CmdSetPassword(string the_password)
	{
		// Stored before the comparison, because the type request below is checked by
		// PasswordAllowsType, which reads this field.
		password = the_password;
		
		// The scene's NetworkManager is found by type to reach CustomNetManager, which holds
		// pw_team_a and pw_team_b.
		NetworkManager dynNetManager = (NetworkManager)GameObject.FindObjectOfType(typeof(NetworkManager));
		CustomNetManager custNetManager = dynNetManager.GetComponent<CustomNetManager>();
		// When the two team passwords are equal, team A is taken.
		if(custNetManager.pw_team_a == the_password)
		{
			// The password canvas is hidden before the team type is requested. A password that
			// matches neither team sends nothing back, and the client stays in the lobby.
			RpcPasswordAccepted();
			CmdSetClientType(ClientType.Player_Left);
		}
		else if(custNetManager.pw_team_b == the_password)
		{
			// Team B is checked only when the password does not match team A.
			RpcPasswordAccepted();
			CmdSetClientType(ClientType.Player_Right);
		}
	}




	/// <summary>
	/// Client-side setup for an assigned type. Each matching branch changes this client's UI, and
	/// the final line passes the type on to the server.
	/// </summary>
	public void SetClientType(ClientSettings.ClientType the_type)
	{
		// Set here as well as in Update, so a direct call also stops the Update path from running
		// the setup.
		has_type = true;
		Debug.Log ("SetClientType");

		// A Gamemaster swaps the current canvas for the gamemaster canvas.
		if(the_type == ClientType.Gamemaster)
		{
		    ClientHandler cHandler = gameObject.GetComponent<ClientHandler>();
		    cHandler.destroyCanvas();
			cHandler.spawnGamemasterCanvas();
		}

		// A lobby player gets the password canvas, whose input leads to SetPassword.
		if(the_type == ClientType.Player_Lobby)
		{
			ClientHandler cHandler = gameObject.GetComponent<ClientHandler>();
			cHandler.destroyCanvas();
			cHandler.spawnPasswordCanvas();
		}

		// A left-team player only has the current canvas removed here.
		if(the_type == ClientType.Player_Left)
		{
		    ClientHandler cHandler = gameObject.GetComponent<ClientHandler>();
            cHandler.destroyCanvas();

		}
		
		// A spectator turns on every camera tagged for its side, removes the canvas and hides the
		// NetworkManagerHUD's GUI.
		if(the_type == ClientType.Spectator_Left)
		{
			Debug.Log ("Spectator: Looking for cams");
			GameObject[] specCams = GameObject.FindGameObjectsWithTag("LeftSpectatorCam");					
			foreach (GameObject tCam in specCams)
			{
				Debug.Log(tCam);
				// Each tagged object must carry a Camera. The loop does nothing when no object has
				// the tag.
				tCam.GetComponent<Camera>().enabled = true;

			}
			ClientHandler cHandler = gameObject.GetComponent<ClientHandler>();
			cHandler.destroyCanvas();
			NetworkManager dynNetManager = (NetworkManager)GameObject.FindObjectOfType(typeof(NetworkManager));
			NetworkManagerHUD netmanHUD = dynNetManager.GetComponent<NetworkManagerHUD>();
			netmanHUD.showGUI = false;
		}
		
		// These are the same steps as for the left spectator, using the RightSpectatorCam tag.
		if(the_type == ClientType.Spectator_Right)
		{
			Debug.Log ("Spectator: Looking for cams");
			GameObject[] specCams = GameObject.FindGameObjectsWithTag("RightSpectatorCam");					
			foreach (GameObject tCam in specCams)
			{
				Debug.Log(tCam);
				tCam.GetComponent<Camera>().enabled = true;
				
			}
			ClientHandler cHandler = gameObject.GetComponent<ClientHandler>();
			cHandler.destroyCanvas();
			NetworkManager dynNetManager = (NetworkManager)GameObject.FindObjectOfType(typeof(NetworkManager));
			NetworkManagerHUD netmanHUD = dynNetManager.GetComponent<NetworkManagerHUD>();
			netmanHUD.showGUI = false;
		}
		

		// Sent for every type, including those with no branch above such as Player_Right, None or
		// Android. When this is called from Update, the_type equals the synced type, so the check
		// in CmdSetClientType passes.
		CmdSetClientType(the_type);
	}

	//a team role is only granted with the matching team password
	private bool PasswordAllowsType(ClientType the_type)
	{
		NetworkManager dynNetManager = (NetworkManager)GameObject.FindObjectOfType(typeof(NetworkManager));
		CustomNetManager custNetManager = dynNetManager.GetComponent<CustomNetManager>();
		if(the_type == ClientType.Player_Left)
		{
			return custNetManager.pw_team_a == password;
		}
		if(the_type == ClientType.Player_Right)
		{
			return custNetManager.pw_team_b == password;
		}
		return false;
	}

	//function with which the client set it's type on the server
	//the client may confirm the type the server assigned, or take a team it holds the password for
	[Command]
	public void CmdSetClientType(ClientType the_type)
	{
		// The requested type is applied only if it equals the current synced type or if
		// PasswordAllowsType returns true for it. For example, a Player_Lobby client asking for
		// Gamemaster is refused, while one whose stored password equals pw_team_a may become
		// Player_Left.
		if(the_type != type && !PasswordAllowsType(the_type))
		{
			return;
		}
		// Writing the SyncVar replicates the new type to every client copy of this object.
		type = the_type;
		ClientHandler cHandler = gameObject.GetComponent<ClientHandler>();

		if(type == ClientType.Spectator_Left)
		{
			Debug.Log ("Spectator Left Connected");
			NetworkManager dynNetManager = (NetworkManager)GameObject.FindObjectOfType(typeof(NetworkManager));
			CustomNetManager custNetManager = dynNetManager.GetComponent<CustomNetManager>();
			// Records the left spectator's connection, by id and address, in CustomNetManager; a
			// later left spectator overwrites it.
			custNetManager.spec_left_connection = net_ident.connectionToClient.connectionId;
			custNetManager.spec_left_ip = net_ident.connectionToClient.address;



		}

		if(type == ClientType.Spectator_Right)
		{
			Debug.Log ("Spectator Right Connected");
			NetworkManager dynNetManager = (NetworkManager)GameObject.FindObjectOfType(typeof(NetworkManager));
			CustomNetManager custNetManager = dynNetManager.GetComponent<CustomNetManager>();
			// Records the right spectator's connection in the same way.
			custNetManager.spec_right_connection = net_ident.connectionToClient.connectionId;
			custNetManager.spec_right_ip = net_ident.connectionToClient.address;

	
		}

		if(type == ClientType.Gamemaster)
		{
			Debug.Log ("Gamemaster Connected");
			NetworkManager dynNetManager = (NetworkManager)GameObject.FindObjectOfType(typeof(NetworkManager));
			CustomNetManager custNetManager = dynNetManager.GetComponent<CustomNetManager>();
			// Only the connection id is kept for the gamemaster, and a later gamemaster replaces
			// it.
			custNetManager.gm_connection = net_ident.connectionToClient.connectionId;
            
		}

		if(type == ClientType.Player_Left)
		{
			// The controller id is passed to ReplacePlayerForConnection so that the character
			// takes this object's place under the same player controller.
			short pcId = net_ident.playerControllerId;
			NetworkManager dynNetManager = (NetworkManager)GameObject.FindObjectOfType(typeof(NetworkManager));
			CustomNetManager custNetManager = dynNetManager.GetComponent<CustomNetManager>();
			// MatchManager is found by GameObject name. Its match_started decides whether a flag
			// is spawned and is copied onto each new character.
			GameObject matchmanager = GameObject.Find("MatchManager");
			MatchManager mmanager = matchmanager.GetComponent<MatchManager>();
			// The reconnect path checks slots 01 to 05 before any free slot is taken. A
			// non-loopback address equal to a slot's stored address gets that slot's character
			// back. The loopback address never matches, so local connections always go on to the
			// free-slot search below.
			if(net_ident.connectionToClient.address != "::ffff:127.0.0.1" && net_ident.connectionToClient.address == custNetManager.player_a_01_ip)
			{
				GameObject SpawnA01 = GameObject.Find("A_Player_01_Spawn");
				// Placed at player_a_01_last_pos rather than at the spawn point. The team lists,
				// the stored address and the spawned flag are left as they were.
				GameObject A_Player_01 = Instantiate(character_A_01_prefab, custNetManager.player_a_01_last_pos, Quaternion.identity);
				A_Player_01.GetComponent<CharacterMovement>().CmdUpdateCurrentPosition();
				A_Player_01.GetComponent<CharacterMovement>().match_started = mmanager.match_started;
				
				// Makes the new character this connection's player object for pcId, in place of
				// the object that carries this component.
				NetworkServer.ReplacePlayerForConnection(net_ident.connectionToClient,A_Player_01,pcId);
				
				// Keeps CustomNetManager's reference pointing at the slot's current character.
				custNetManager.player_a_01_go = A_Player_01;
			
				// Returning here stops the later checks from giving this client a second
				// character.
				return;
				
			}
			
			// Reconnect check for slot 02, with the A_02 prefab and slot 02's stored position.
			if(net_ident.connectionToClient.address != "::ffff:127.0.0.1" && net_ident.connectionToClient.address == custNetManager.player_a_02_ip)
			{
				GameObject SpawnA02 = GameObject.Find("A_Player_02_Spawn");
				GameObject A_Player_02 = Instantiate(character_A_02_prefab, custNetManager.player_a_02_last_pos, Quaternion.identity);
				A_Player_02.GetComponent<CharacterMovement>().CmdUpdateCurrentPosition();
				A_Player_02.GetComponent<CharacterMovement>().match_started = mmanager.match_started;
				
				NetworkServer.ReplacePlayerForConnection(net_ident.connectionToClient,A_Player_02,pcId);
				
				custNetManager.player_a_02_go = A_Player_02;
				return;
				
			}
			
			if(net_ident.connectionToClient.address != "::ffff:127.0.0.1" && net_ident.connectionToClient.address == custNetManager.player_a_03_ip)
			{
				GameObject SpawnA03 = GameObject.Find("A_Player_03_Spawn");
				GameObject A_Player_03 = Instantiate(character_A_03_prefab, custNetManager.player_a_03_last_pos, Quaternion.identity);
				A_Player_03.GetComponent<CharacterMovement>().CmdUpdateCurrentPosition();
				A_Player_03.GetComponent<CharacterMovement>().match_started = mmanager.match_started;
				
				NetworkServer.ReplacePlayerForConnection(net_ident.connectionToClient,A_Player_03,pcId);
				
				custNetManager.player_a_03_go = A_Player_03;
				return;
				
			}
			
			if(net_ident.connectionToClient.address != "::ffff:127.0.0.1" && net_ident.connectionToClient.address == custNetManager.player_a_04_ip)
			{
				GameObject SpawnA04 = GameObject.Find("A_Player_04_Spawn");
				GameObject A_Player_04 = Instantiate(character_A_04_prefab, custNetManager.player_a_04_last_pos, Quaternion.identity);
				A_Player_04.GetComponent<CharacterMovement>().CmdUpdateCurrentPosition();
				A_Player_04.GetComponent<CharacterMovement>().match_started = mmanager.match_started;
				
				NetworkServer.ReplacePlayerForConnection(net_ident.connectionToClient,A_Player_04,pcId);
				
				custNetManager.player_a_04_go = A_Player_04;
				return;
				
			}
			
			// Last reconnect check for the left team; if no stored address matches, the free-slot
			// search follows.
			if(net_ident.connectionToClient.address != "::ffff:127.0.0.1" && net_ident.connectionToClient.address == custNetManager.player_a_05_ip)
			{
				GameObject SpawnA05 = GameObject.Find("A_Player_05_Spawn");
				GameObject A_Player_05 = Instantiate(character_A_05_prefab, custNetManager.player_a_05_last_pos, Quaternion.identity);
				A_Player_05.GetComponent<CharacterMovement>().CmdUpdateCurrentPosition();
				A_Player_05.GetComponent<CharacterMovement>().match_started = mmanager.match_started;
				
				NetworkServer.ReplacePlayerForConnection(net_ident.connectionToClient,A_Player_05,pcId);
				
				custNetManager.player_a_05_go = A_Player_05;
				return;
				
			}


			// The free-slot path takes the first slot whose spawned flag is false. For example,
			// with slots 01 and 02 spawned and no address match, a new left player skips both and
			// takes slot 03 at A_Player_03_Spawn.
			if(!custNetManager.player_a_01_spawned)
			{

				// The host id and address are added to the team lists, and the address is stored
				// on the slot, which lets the reconnect path find this client later.
				custNetManager.players_left.Add (net_ident.connectionToClient.hostId);
				custNetManager.players_left_ips.Add (net_ident.connectionToClient.address);
				custNetManager.player_a_01_ip = net_ident.connectionToClient.address;
				
				// A player joining after the match has started gets no flag for the slot.
				if(mmanager.match_started == false)
				{
					//spawn flag if match is not yet started
				GameObject Player_A_01_Flagspawn = GameObject.Find("Player_A_01_Flagspawn");	
				// Each slot has its own flag prefab in CustomNetManager and its own named flag
				// spawn point. NetworkServer.Spawn makes the flag appear on clients.
				GameObject A_Player_01_Flag = Instantiate(custNetManager.player_a_01_flag, Player_A_01_Flagspawn.transform.position, Quaternion.identity);
				NetworkServer.Spawn(A_Player_01_Flag);
				}

				GameObject SpawnA01 = GameObject.Find("A_Player_01_Spawn");
				// A new player starts at the slot's named spawn point.
				GameObject A_Player_01 = Instantiate(character_A_01_prefab, SpawnA01.transform.position, Quaternion.identity);
				A_Player_01.GetComponent<CharacterMovement>().CmdUpdateCurrentPosition();
				A_Player_01.GetComponent<CharacterMovement>().match_started = mmanager.match_started;
				
				NetworkServer.ReplacePlayerForConnection(net_ident.connectionToClient,A_Player_01,pcId);
				
				custNetManager.player_a_01_go = A_Player_01;
				// The spawn position becomes the slot's last position, which the reconnect path
				// reads.
				custNetManager.player_a_01_last_pos = SpawnA01.gameObject.transform.position;
				// Marks the slot as taken, so the next new left player moves on to slot 02.
				custNetManager.player_a_01_spawned = true;
			
				return;
				
			}
			
			// Slot 02 is reached only when slot 01 is already spawned.
			if(!custNetManager.player_a_02_spawned)
			{
				custNetManager.players_left.Add (net_ident.connectionToClient.hostId);
				custNetManager.players_left_ips.Add (net_ident.connectionToClient.address);
				custNetManager.player_a_02_ip = net_ident.connectionToClient.address;
				
				if(mmanager.match_started == false)
				{
				GameObject Player_A_02_Flagspawn = GameObject.Find("Player_A_02_Flagspawn");	
				GameObject A_Player_02_Flag = Instantiate(custNetManager.player_a_02_flag, Player_A_02_Flagspawn.transform.position, Quaternion.identity);
				NetworkServer.Spawn(A_Player_02_Flag);
				}

				GameObject SpawnA02 = GameObject.Find("A_Player_02_Spawn");
				GameObject A_Player_02 = Instantiate(character_A_02_prefab, SpawnA02.transform.position, Quaternion.identity);
				A_Player_02.GetComponent<CharacterMovement>().CmdUpdateCurrentPosition();
				A_Player_02.GetComponent<CharacterMovement>().match_started = mmanager.match_started;
				
				NetworkServer.ReplacePlayerForConnection(net_ident.connectionToClient,A_Player_02,pcId);
				
				custNetManager.player_a_02_go = A_Player_02;
				custNetManager.player_a_02_last_pos = SpawnA02.gameObject.transform.position;
				custNetManager.player_a_02_spawned = true;
				return;
				
			}

			// Slot 03 follows the same steps, reached only when slots 01 and 02 are taken.
			if(!custNetManager.player_a_03_spawned)
			{
				custNetManager.players_left.Add (net_ident.connectionToClient.hostId);
				custNetManager.players_left_ips.Add (net_ident.connectionToClient.address);
				custNetManager.player_a_03_ip = net_ident.connectionToClient.address;
				
				if(mmanager.match_started == false)
				{
				GameObject Player_A_03_Flagspawn = GameObject.Find("Player_A_03_Flagspawn");	
				GameObject A_Player_03_Flag = Instantiate(custNetManager.player_a_03_flag, Player_A_03_Flagspawn.transform.position, Quaternion.identity);
				NetworkServer.Spawn(A_Player_03_Flag);
				}

				GameObject SpawnA03 = GameObject.Find("A_Player_03_Spawn");
				GameObject A_Player_03 = Instantiate(character_A_03_prefab, SpawnA03.transform.position, Quaternion.identity);
				A_Player_03.GetComponent<CharacterMovement>().CmdUpdateCurrentPosition();
				A_Player_03.GetComponent<CharacterMovement>().match_started = mmanager.match_started;
				
				NetworkServer.ReplacePlayerForConnection(net_ident.connectionToClient,A_Player_03,pcId);
				
				custNetManager.player_a_03_go = A_Player_03;
				custNetManager.player_a_03_last_pos = SpawnA03.gameObject.transform.position;
				custNetManager.player_a_03_spawned = true;
				return;
				
			}

			if(!custNetManager.player_a_04_spawned)
			{
				custNetManager.players_left.Add (net_ident.connectionToClient.hostId);
				custNetManager.players_left_ips.Add (net_ident.connectionToClient.address);
				custNetManager.player_a_04_ip = net_ident.connectionToClient.address;
				
				if(mmanager.match_started == false)
				{
				GameObject Player_A_04_Flagspawn = GameObject.Find("Player_A_04_Flagspawn");	
				GameObject A_Player_04_Flag = Instantiate(custNetManager.player_a_04_flag, Player_A_04_Flagspawn.transform.position, Quaternion.identity);
				NetworkServer.Spawn(A_Player_04_Flag);
				}

				GameObject SpawnA04 = GameObject.Find("A_Player_04_Spawn");
				GameObject A_Player_04 = Instantiate(character_A_04_prefab, SpawnA04.transform.position, Quaternion.identity);
				A_Player_04.GetComponent<CharacterMovement>().CmdUpdateCurrentPosition();
				A_Player_04.GetComponent<CharacterMovement>().match_started = mmanager.match_started;
				
				NetworkServer.ReplacePlayerForConnection(net_ident.connectionToClient,A_Player_04,pcId);
				
				custNetManager.player_a_04_go = A_Player_04;
				custNetManager.player_a_04_last_pos = SpawnA04.gameObject.transform.position;
				custNetManager.player_a_04_spawned = true;
				return;
				
			}
			
			// Last left slot. If it is also spawned and no address matched, the method ends with
			// type set to Player_Left and no character spawned.
			if(!custNetManager.player_a_05_spawned)
			{
				custNetManager.players_left.Add (net_ident.connectionToClient.hostId);
				custNetManager.players_left_ips.Add (net_ident.connectionToClient.address);
				custNetManager.player_a_05_ip = net_ident.connectionToClient.address;
				
				if(mmanager.match_started == false)
				{
				GameObject Player_A_05_Flagspawn = GameObject.Find("Player_A_05_Flagspawn");	
				GameObject A_Player_05_Flag = Instantiate(custNetManager.player_a_05_flag, Player_A_05_Flagspawn.transform.position, Quaternion.identity);
				NetworkServer.Spawn(A_Player_05_Flag);
				}

				GameObject SpawnA05 = GameObject.Find("A_Player_05_Spawn");
				GameObject A_Player_05 = Instantiate(character_A_05_prefab, SpawnA05.transform.position, Quaternion.identity);
				A_Player_05.GetComponent<CharacterMovement>().CmdUpdateCurrentPosition();
				A_Player_05.GetComponent<CharacterMovement>().match_started = mmanager.match_started;
				
				NetworkServer.ReplacePlayerForConnection(net_ident.connectionToClient,A_Player_05,pcId);
				
				custNetManager.player_a_05_go = A_Player_05;
				custNetManager.player_a_05_last_pos = SpawnA05.gameObject.transform.position;
				custNetManager.player_a_05_spawned = true;
				return;
				
			}

		}
		
		// Team B follows team A step for step, using the B prefabs, the player_b fields, the
		// players_right lists and the B_ spawn names.
		if(type == ClientType.Player_Right)
		{
			short pcId = net_ident.playerControllerId;
			NetworkManager dynNetManager = (NetworkManager)GameObject.FindObjectOfType(typeof(NetworkManager));
			CustomNetManager custNetManager = dynNetManager.GetComponent<CustomNetManager>();
			GameObject matchmanager = GameObject.Find("MatchManager");
			MatchManager mmanager = matchmanager.GetComponent<MatchManager>();
			// Reconnect path for team B, checking stored addresses for slots 01 to 05 in order,
			// with loopback addresses excluded.
			if(net_ident.connectionToClient.address != "::ffff:127.0.0.1" && net_ident.connectionToClient.address == custNetManager.player_b_01_ip)
			{
				
				GameObject SpawnB01 = GameObject.Find("B_Player_01_Spawn");
				// Placed at player_b_01_last_pos; the slot's spawned flag and the team lists are
				// not changed.
				GameObject B_Player_01 = Instantiate(character_B_01_prefab, custNetManager.player_b_01_last_pos, Quaternion.identity);
				B_Player_01.GetComponent<CharacterMovement>().CmdUpdateCurrentPosition();
				B_Player_01.GetComponent<CharacterMovement>().match_started = mmanager.match_started;
				
				// The returning character replaces this object for the same connection and
				// controller id.
				NetworkServer.ReplacePlayerForConnection(net_ident.connectionToClient,B_Player_01,pcId);
				
				custNetManager.player_b_01_go = B_Player_01;
				
				return;
				
			}
			
			if(net_ident.connectionToClient.address != "::ffff:127.0.0.1" && net_ident.connectionToClient.address == custNetManager.player_b_02_ip)
			{
				
				GameObject SpawnB02 = GameObject.Find("B_Player_02_Spawn");
				GameObject B_Player_02 = Instantiate(character_B_02_prefab, custNetManager.player_b_02_last_pos, Quaternion.identity);
				B_Player_02.GetComponent<CharacterMovement>().CmdUpdateCurrentPosition();
				B_Player_02.GetComponent<CharacterMovement>().match_started = mmanager.match_started;
				
				NetworkServer.ReplacePlayerForConnection(net_ident.connectionToClient,B_Player_02,pcId);
				
				custNetManager.player_b_02_go = B_Player_02;
				
				return;
				
			}
			
			if(net_ident.connectionToClient.address != "::ffff:127.0.0.1" && net_ident.connectionToClient.address == custNetManager.player_b_03_ip)
			{
				
				GameObject SpawnB03 = GameObject.Find("B_Player_03_Spawn");
				GameObject B_Player_03 = Instantiate(character_B_03_prefab, custNetManager.player_b_03_last_pos, Quaternion.identity);
				B_Player_03.GetComponent<CharacterMovement>().CmdUpdateCurrentPosition();
				B_Player_03.GetComponent<CharacterMovement>().match_started = mmanager.match_started;
				
				NetworkServer.ReplacePlayerForConnection(net_ident.connectionToClient,B_Player_03,pcId);
				
				custNetManager.player_b_03_go = B_Player_03;
				
				return;
				
			}
			
			if(net_ident.connectionToClient.address != "::ffff:127.0.0.1" && net_ident.connectionToClient.address == custNetManager.player_b_04_ip)
			{
				
				GameObject SpawnB04 = GameObject.Find("B_Player_04_Spawn");
				GameObject B_Player_04 = Instantiate(character_B_04_prefab, custNetManager.player_b_04_last_pos, Quaternion.identity);
				B_Player_04.GetComponent<CharacterMovement>().CmdUpdateCurrentPosition();
				B_Player_04.GetComponent<CharacterMovement>().match_started = mmanager.match_started;
				
				NetworkServer.ReplacePlayerForConnection(net_ident.connectionToClient,B_Player_04,pcId);
				
				custNetManager.player_b_04_go = B_Player_04;
				
				return;
				
			}
			
			if(net_ident.connectionToClient.address != "::ffff:127.0.0.1" && net_ident.connectionToClient.address == custNetManager.player_b_05_ip)
			{
				
				GameObject SpawnB05 = GameObject.Find("B_Player_05_Spawn");
				GameObject B_Player_05 = Instantiate(character_B_05_prefab, custNetManager.player_b_05_last_pos, Quaternion.identity);
				B_Player_05.GetComponent<CharacterMovement>().CmdUpdateCurrentPosition();
				B_Player_05.GetComponent<CharacterMovement>().match_started = mmanager.match_started;
				
				NetworkServer.ReplacePlayerForConnection(net_ident.connectionToClient,B_Player_05,pcId);
				
				custNetManager.player_b_05_go = B_Player_05;
				
				return;
				
			}

			// First free B slot; as for team A, its flag is spawned only while the match has not
			// started.
			if(!custNetManager.player_b_01_spawned)
			{
				custNetManager.players_right.Add (net_ident.connectionToClient.hostId);
				custNetManager.players_right_ips.Add (net_ident.connectionToClient.address);
				custNetManager.player_b_01_ip = net_ident.connectionToClient.address;
				
				if(mmanager.match_started == false)
				{
				GameObject Player_B_01_Flagspawn = GameObject.Find("Player_B_01_Flagspawn");	
				GameObject B_Player_01_Flag = Instantiate(custNetManager.player_b_01_flag, Player_B_01_Flagspawn.transform.position, Quaternion.identity);
				NetworkServer.Spawn(B_Player_01_Flag);
				}

				GameObject SpawnB01 = GameObject.Find("B_Player_01_Spawn");
				GameObject B_Player_01 = Instantiate(character_B_01_prefab, SpawnB01.transform.position, Quaternion.identity);
				B_Player_01.GetComponent<CharacterMovement>().CmdUpdateCurrentPosition();
				B_Player_01.GetComponent<CharacterMovement>().match_started = mmanager.match_started;
				
				// The new character becomes this connection's player object before its reference
				// and last position are stored.
				NetworkServer.ReplacePlayerForConnection(net_ident.connectionToClient,B_Player_01,pcId);
				
				custNetManager.player_b_01_go = B_Player_01;
				custNetManager.player_b_01_last_pos = SpawnB01.gameObject.transform.position;
				// Marks B_01 as taken, so the next new right player goes to slot B_02.
				custNetManager.player_b_01_spawned = true;
				
				return;
				
			}
			
			if(!custNetManager.player_b_02_spawned)
			{
				custNetManager.players_right.Add (net_ident.connectionToClient.hostId);
				custNetManager.players_right_ips.Add (net_ident.connectionToClient.address);
				custNetManager.player_b_02_ip = net_ident.connectionToClient.address;
				
				if(mmanager.match_started == false)
				{
				GameObject Player_B_02_Flagspawn = GameObject.Find("Player_B_02_Flagspawn");	
				GameObject B_Player_02_Flag = Instantiate(custNetManager.player_b_02_flag, Player_B_02_Flagspawn.transform.position, Quaternion.identity);
				NetworkServer.Spawn(B_Player_02_Flag);
				}

				GameObject SpawnB02 = GameObject.Find("B_Player_02_Spawn");
				GameObject B_Player_02 = Instantiate(character_B_02_prefab, SpawnB02.transform.position, Quaternion.identity);
				B_Player_02.GetComponent<CharacterMovement>().CmdUpdateCurrentPosition();
				B_Player_02.GetComponent<CharacterMovement>().match_started = mmanager.match_started;
				
				NetworkServer.ReplacePlayerForConnection(net_ident.connectionToClient,B_Player_02,pcId);
				
				custNetManager.player_b_02_go = B_Player_02;
				custNetManager.player_b_02_last_pos = SpawnB02.gameObject.transform.position;
				custNetManager.player_b_02_spawned = true;
				return;
				
			}
			
			if(!custNetManager.player_b_03_spawned)
			{
				custNetManager.players_right.Add (net_ident.connectionToClient.hostId);
				custNetManager.players_right_ips.Add (net_ident.connectionToClient.address);
				custNetManager.player_b_03_ip = net_ident.connectionToClient.address;
				
				if(mmanager.match_started == false)
				{
				GameObject Player_B_03_Flagspawn = GameObject.Find("Player_B_03_Flagspawn");	
				GameObject B_Player_03_Flag = Instantiate(custNetManager.player_b_03_flag, Player_B_03_Flagspawn.transform.position, Quaternion.identity);
				NetworkServer.Spawn(B_Player_03_Flag);
				}

				GameObject SpawnB03 = GameObject.Find("B_Player_03_Spawn");
				GameObject B_Player_03 = Instantiate(character_B_03_prefab, SpawnB03.transform.position, Quaternion.identity);
				B_Player_03.GetComponent<CharacterMovement>().CmdUpdateCurrentPosition();
				B_Player_03.GetComponent<CharacterMovement>().match_started = mmanager.match_started;
				
				NetworkServer.ReplacePlayerForConnection(net_ident.connectionToClient,B_Player_03,pcId);
				
				custNetManager.player_b_03_go = B_Player_03;
				custNetManager.player_b_03_last_pos = SpawnB03.gameObject.transform.position;
				custNetManager.player_b_03_spawned = true;
				return;
				
			}
			
			if(!custNetManager.player_b_04_spawned)
			{
				custNetManager.players_right.Add (net_ident.connectionToClient.hostId);
				custNetManager.players_right_ips.Add (net_ident.connectionToClient.address);
				custNetManager.player_b_04_ip = net_ident.connectionToClient.address;
				
				if(mmanager.match_started == false)
				{
				GameObject Player_B_04_Flagspawn = GameObject.Find("Player_B_04_Flagspawn");	
				GameObject B_Player_04_Flag = Instantiate(custNetManager.player_b_04_flag, Player_B_04_Flagspawn.transform.position, Quaternion.identity);
				NetworkServer.Spawn(B_Player_04_Flag);
				}

				GameObject SpawnB04 = GameObject.Find("B_Player_04_Spawn");
				GameObject B_Player_04 = Instantiate(character_B_04_prefab, SpawnB04.transform.position, Quaternion.identity);
				B_Player_04.GetComponent<CharacterMovement>().CmdUpdateCurrentPosition();
				B_Player_04.GetComponent<CharacterMovement>().match_started = mmanager.match_started;
				
				NetworkServer.ReplacePlayerForConnection(net_ident.connectionToClient,B_Player_04,pcId);
				
				custNetManager.player_b_04_go = B_Player_04;
				custNetManager.player_b_04_last_pos = SpawnB04.gameObject.transform.position;
				custNetManager.player_b_04_spawned = true;
				return;
				
			}
			
			// If slot B_05 is taken too and no address matched, no character is spawned for this
			// client.
			if(!custNetManager.player_b_05_spawned)
			{
				custNetManager.players_right.Add (net_ident.connectionToClient.hostId);
				custNetManager.players_right_ips.Add (net_ident.connectionToClient.address);
				custNetManager.player_b_05_ip = net_ident.connectionToClient.address;
				
				if(mmanager.match_started == false)
				{
				GameObject Player_B_05_Flagspawn = GameObject.Find("Player_B_05_Flagspawn");	
				GameObject B_Player_05_Flag = Instantiate(custNetManager.player_b_05_flag, Player_B_05_Flagspawn.transform.position, Quaternion.identity);
				NetworkServer.Spawn(B_Player_05_Flag);
				}

				GameObject SpawnB05 = GameObject.Find("B_Player_05_Spawn");
				GameObject B_Player_05 = Instantiate(character_B_05_prefab, SpawnB05.transform.position, Quaternion.identity);
				B_Player_05.GetComponent<CharacterMovement>().CmdUpdateCurrentPosition();
				B_Player_05.GetComponent<CharacterMovement>().match_started = mmanager.match_started;
				
				NetworkServer.ReplacePlayerForConnection(net_ident.connectionToClient,B_Player_05,pcId);
				
				custNetManager.player_b_05_go = B_Player_05;
				custNetManager.player_b_05_last_pos = SpawnB05.gameObject.transform.position;
				// Once all five B slots are marked spawned, a new right-team client is given a
				// character only through the reconnect path.
				custNetManager.player_b_05_spawned = true;
				return;
				
			}

			
		}
		
	}
	
	
	
}
