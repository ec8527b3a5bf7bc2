using UnityEngine;

/// <summary>
/// Role picker and networking setup: Server hosts and registers, Display picks a camera, Client
/// spawns a character.
/// </summary>
public class NetworkManager : MonoBehaviour {
	public string client_type;
	public Texture2D bg_texture;
	public Texture2D btn_texture;
	public string game_name;
	public Camera[] display_cams;
	public GameObject player_character;
	public bool choose_cam;
	public GameObject spawn_a;
	public GameObject spawn_b;

	public NetworkManager () {
		client_type = "None";
		game_name = "CaptureThePyramidGame";
	}

    /// <summary>
    /// Lays out the jump button and the left and right buttons around it; the presses only write to
    /// the log.
    /// </summary>
    public virtual void DrawClientUi () {
		/* Set up client UI vars */
		var btn_size = 60;
		var btn_margin = btn_size * 0.7f;

		/* Set client button for jump */
		var the_button = new Rect((Screen.width / 2) / 2, (Screen.height / 2) - (btn_size / 2), btn_size, btn_size);
		// btn_size / 2 is integer division: 60 gives 30.
		the_button.y = the_button.y + (btn_size / 2);

		if(GUI.RepeatButton(the_button, btn_texture))
			Debug.Log("Crouch");

		// With btn_size 60 the margin is 42, so left sits 84 px left of centre and right 84 px
		// right of it.
		the_button.x = the_button.x - (btn_margin * 2);

		if(GUI.RepeatButton(the_button, btn_texture))
			Debug.Log("Walk Left");

		the_button.x = the_button.x + (btn_margin * 4);

		if(GUI.RepeatButton(the_button, btn_texture))
			Debug.Log("Walk Right");

		the_button.x = the_button.x - (btn_margin * 2);
		the_button.y = the_button.y - (btn_margin * 2);
		if(GUI.Button(the_button, btn_texture))
			Debug.Log("Jump");

		/* Set client button for fire */
		var fire_button = new Rect((Screen.width / 2) + ((Screen.width / 2) / 2) - (btn_size * 2), (Screen.height / 2) - (btn_size), btn_size * 2, btn_margin * 2);

		if(GUI.RepeatButton(fire_button, btn_texture))
			Debug.Log("Shoot");
	}
	
    /// <summary>
    /// The host list request is issued every GUI call, and hosts appear once the master server
    /// answers.
    /// </summary>
    public virtual void ChooseServerUi () {
	    // Start polling the master server for game hosts with the correct game name
	    MasterServer.RequestHostList(game_name);
	  
	    // Retrieve the latest host list received this frame
	    HostData[] data = MasterServer.PollHostList();
	  
	    // Iterate through the list of game hosts
	    // in order to display all the required GUI elements
	    foreach (HostData element in data)
	    {
			GUILayout.BeginHorizontal();
	      
	        // Concatenate a string containing the
	        // game name, the host's player count and max player limit
	        string name = element.gameName + " " +
	            element.connectedPlayers + " / " +
	            element.playerLimit;
	      
	        GUILayout.Label(name);
	        GUILayout.Space(5);
	      
	        // Generate a string containing the host's addresses and port
	        string hostInfo;
	        hostInfo = "[";

	        // Iterate through the array of IP addresses
	        // if the host has more than one
	        foreach (string host in element.ip)
	            hostInfo = hostInfo + host + ":" + element.port + " ";
	       
	        hostInfo = hostInfo + "]";
	      
	        GUILayout.Label(hostInfo);
	        GUILayout.Space(5);
	      
	        GUILayout.Label(element.comment);
	        GUILayout.Space(5);
	      
	        GUILayout.FlexibleSpace();
	      
	        // When clicked, initiate a connection attempt
	        // to the selected host
	        if (GUILayout.Button("Connect"))
	            Network.Connect(element);
	      
	        GUILayout.EndHorizontal();
	    }
	  
	}

    public virtual void StartServer () {
		// NAT punch-through is requested only when the machine has no public address.
		var natneeded = !Network.HavePublicAddress();
		
		// Up to 32 connections on port 25000.
		Network.InitializeServer(32, 25000, natneeded);
		// The game type must match game_name in ChooseServerUi or hosts will not be found.
		MasterServer.RegisterHost(game_name, "Capture the Pyramid", string.Empty);
	}
	
	public virtual void OnServerInitialized() {
		Debug.Log("Server initialized.");
	}
	
	/*
	* Server GUI setup
	*/

    public virtual void OnGUI () {
		var the_btn_width = Screen.width / 10;
		var the_btn_height = Screen.height / 20;
		var the_btn_position_x = (Screen.width / 2) - (the_btn_width / 2);
		// The buttons start three button heights above the centre and are spaced two heights
		// apart.
		var the_btn_position_y = (Screen.height / 2) - (the_btn_height * 3);
		
		// Camera buttons are shown only when choose_cam is true.
		var display_all_cameras = true;
		
		if(client_type == "Client")
			ChooseServerUi();
			
		/*
		*  Buttons to choose the client types
		*/ 

		if(client_type == "None") {
			var the_btn = new Rect(the_btn_position_x, the_btn_position_y, the_btn_width, the_btn_height);

			if(GUI.Button(the_btn, "Server")) {
				Debug.Log("Start Server");

				client_type = "Server";
				StartServer();
			}

			the_btn.y = the_btn.y + (the_btn_height * 2);

			if(GUI.Button(the_btn, "Display")) {
				Debug.Log("Connect as Display");

				client_type = "Display";
			}
		
			the_btn.y = the_btn.y + (the_btn_height * 2);

			if(GUI.Button(the_btn, "Client")) {
				client_type = "Client";
				Debug.Log("Connect as Client");
			}
		}
		
		if(client_type == "Display")
			ChooseServerUi();
		/* If choose_cam is true set up cam button list */
		
		if(choose_cam == display_all_cameras) {

			foreach(Camera cam_obj in display_cams) {
				GUILayout.BeginHorizontal();
				
				if(GUILayout.Button(cam_obj.name)) {
					// Every camera in the scene is turned off, so exactly the chosen one renders
					// afterward.
					var all_cameras = Object.FindObjectsOfType(typeof(Camera));

					foreach(Camera cam in all_cameras)
						cam.enabled = false;

					cam_obj.enabled = true;

					Debug.Log(cam_obj.isActiveAndEnabled);
				}

				GUILayout.EndHorizontal();
			}
		}
	}

    public virtual void OnConnectedToServer () {
		Debug.Log("Connected to server");
		if(client_type == "Client")
			spawn_player();
		
		if(client_type == "Display")
			choose_cam = true;
    }
    /// <summary>
    /// Always spawns at spawn_a; spawn_b is not used.
    /// </summary>
    public virtual void spawn_player () {
		Network.Instantiate(player_character, spawn_a.transform.position, Quaternion.identity, 0);		
    }
	
	// Use this for initialization
	public virtual void Start () {
	}

	// Update is called once per frame
	public virtual void Update () {
	}
}
