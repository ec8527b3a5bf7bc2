using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// The game's network manager: the team passwords, who is connected, and the five player slots of
/// each team with the address that holds each one.
/// </summary>
public class CustomNetManager : NetworkManager {

	public string pw_team_a;
	public string pw_team_b;

	public List<string> already_connected = new List<string>();
	// host ids and addresses of the players in each team
	public List<int> players_left = new List<int>();
	public List<int> players_right = new List<int>();
	public List<string> players_left_ips = new List<string>();
	public List<string> players_right_ips = new List<string>();

	public int spec_left_connection;
	public string spec_left_ip;
	public int spec_right_connection;
	public string spec_right_ip;
	public int gm_connection;

	public bool client_should_disconnect;

	// team A slots: taken, the address holding it, its character, where it last headed, its flag prefab
	public bool player_a_01_spawned;
	public string player_a_01_ip;
	public GameObject player_a_01_go;
	public Vector3 player_a_01_last_pos;
	public GameObject player_a_01_flag;
	public bool player_a_02_spawned;
	public string player_a_02_ip;
	public GameObject player_a_02_go;
	public Vector3 player_a_02_last_pos;
	public GameObject player_a_02_flag;
	public bool player_a_03_spawned;
	public string player_a_03_ip;
	public GameObject player_a_03_go;
	public Vector3 player_a_03_last_pos;
	public GameObject player_a_03_flag;
	public bool player_a_04_spawned;
	public string player_a_04_ip;
	public GameObject player_a_04_go;
	public Vector3 player_a_04_last_pos;
	public GameObject player_a_04_flag;
	public bool player_a_05_spawned;
	public string player_a_05_ip;
	public GameObject player_a_05_go;
	public Vector3 player_a_05_last_pos;
	public GameObject player_a_05_flag;

	// team B slots: taken, the address holding it, its character, where it last headed, its flag prefab
	public bool player_b_01_spawned;
	public string player_b_01_ip;
	public GameObject player_b_01_go;
	public Vector3 player_b_01_last_pos;
	public GameObject player_b_01_flag;
	public bool player_b_02_spawned;
	public string player_b_02_ip;
	public GameObject player_b_02_go;
	public Vector3 player_b_02_last_pos;
	public GameObject player_b_02_flag;
	public bool player_b_03_spawned;
	public string player_b_03_ip;
	public GameObject player_b_03_go;
	public Vector3 player_b_03_last_pos;
	public GameObject player_b_03_flag;
	public bool player_b_04_spawned;
	public string player_b_04_ip;
	public GameObject player_b_04_go;
	public Vector3 player_b_04_last_pos;
	public GameObject player_b_04_flag;
	public bool player_b_05_spawned;
	public string player_b_05_ip;
	public GameObject player_b_05_go;
	public Vector3 player_b_05_last_pos;
	public GameObject player_b_05_flag;

	//connects this machine as a client to the server at ip
	public void SetupClient(string ip) {
		networkAddress = ip;
		StartClient();
	}

	//keeps the position each slot's character is heading to, so a rejoining player gets it back there
	public void update_player_positions() {
		player_a_01_last_pos = heading_of(player_a_01_go, player_a_01_last_pos);
		player_a_02_last_pos = heading_of(player_a_02_go, player_a_02_last_pos);
		player_a_03_last_pos = heading_of(player_a_03_go, player_a_03_last_pos);
		player_a_04_last_pos = heading_of(player_a_04_go, player_a_04_last_pos);
		player_a_05_last_pos = heading_of(player_a_05_go, player_a_05_last_pos);
		player_b_01_last_pos = heading_of(player_b_01_go, player_b_01_last_pos);
		player_b_02_last_pos = heading_of(player_b_02_go, player_b_02_last_pos);
		player_b_03_last_pos = heading_of(player_b_03_go, player_b_03_last_pos);
		player_b_04_last_pos = heading_of(player_b_04_go, player_b_04_last_pos);
		player_b_05_last_pos = heading_of(player_b_05_go, player_b_05_last_pos);
	}

	private Vector3 heading_of(GameObject character, Vector3 last_pos) {
		if(character)
			return character.GetComponent<CharacterMovement>().target_position;
		return last_pos;
	}
}
