/*
 * Ends the match when a player reaches this trigger. The trigger handler tells the MatchManager
 * the players won and to disconnect, stops the music, plays a sound, and asks the server to show
 * results for that player's team. On the server, already_won is set, win and loss prefabs are
 * spawned for both teams, every player gets win_animation set, and the CircleDestroy on the object
 * tagged BlockDestroy is enabled.
 */
using UnityEngine.Networking;
using UnityEngine;

public class WinCondition : NetworkBehaviour {

	public GameObject Team_A_Wins;
	public GameObject Team_A_Lost;
	public GameObject Team_B_Wins;
	public GameObject Team_B_Lost;
	[SyncVar] public bool already_won;

	// Update is called once per frame
	void Update () {
		// already_won is synced, so every instance switches its animator to the finished state
		// once the server sets it.
		if (already_won) 
		{
			gameObject.GetComponent<Animator> ().SetBool ("match_done", true);
		}
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		if (other.gameObject.tag == "Player" && !already_won) 
		{

			CharacterTeam character_team = other.gameObject.GetComponent<CharacterTeam>();
			GameObject effects_manager = GameObject.Find ("EffectsManager");
			GameObject music_manager = GameObject.Find ("MusicManager");
			GameObject match_manager = GameObject.Find ("MatchManager");
			if (match_manager) {
				MatchManager match_manager_script = match_manager.GetComponent<MatchManager>();
				match_manager_script.CmdSetPlayersWin (true);
				match_manager_script.CmdDisconnectPlayers (); // disconnect all players
			}
			if (music_manager) {
				MusicManager music_manager_script = music_manager.GetComponent<MusicManager>();
				music_manager_script.CmdStopTrack();
			}
			if (effects_manager) {
				EffectsManager effects_manager_script = effects_manager.GetComponent<EffectsManager> ();
				effects_manager_script.CmdPlayClip (7);
			}
			CmdSpawnWinAnimation(character_team.team);

		}
	}

	[Command]
	void CmdSpawnWinAnimation(int winner)
	{
		already_won = true;

		// Team 1 shows team A winning and team B losing, team 2 the reverse; any other value
		// spawns no result prefabs.
		if (winner == 1) 
		{
			GameObject team_a_won = Instantiate (Team_A_Wins);
			NetworkServer.Spawn (team_a_won);
			GameObject team_b_lost = Instantiate(Team_B_Lost);
			NetworkServer.Spawn (team_b_lost);
		}
		if (winner == 2) 
		{
			GameObject team_a_lost =  Instantiate(Team_A_Lost);
			NetworkServer.Spawn (team_a_lost);
			GameObject team_b_won =  Instantiate(Team_B_Wins);
			NetworkServer.Spawn (team_b_won);
		}
		GameObject[] players = GameObject.FindGameObjectsWithTag("Player");
		foreach (GameObject player in players) {
			CharacterMovement winning_character = player.GetComponent<CharacterMovement> ();
			winning_character.win_animation = true;
		}
		GameObject circle = GameObject.FindGameObjectWithTag ("BlockDestroy");
		CircleDestroy ready = circle.GetComponent<CircleDestroy>();
		ready.enabled = true;
	}
}
