/*
 * Covers part 002's lobby: connecting, choosing a role, the password that picks a team slot,
 * rejoining, and the gamemaster's LoadLevel and StartMatch. Each test starts in the GUI scene with
 * the server running and checks the network manager's per-slot fields, which objects were spawned
 * and where they stand.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Networking;
using Xunit;
using static Tests.Game;

namespace Tests {
	// B1-B7 through the host's 002 scenes: the boot scene loads "GUI", whose server is running.
	public class Part002LobbyTests {
		public Part002LobbyTests() {
			Start("002");
			// The frame lets the boot scene turn the screen and load GUI before the tests look.
			Run("frames 1");
		}


		[Fact]
		public void B1_boot_turns_landscape_and_loads_GUI() {
			Assert.Equal(ScreenOrientation.LandscapeLeft, Screen.orientation);
			Assert.Equal("GUI", Application.loadedLevelName);
		}

		[Fact]
		public void B2_connect_joins_a_client_as_its_player_and_shows_connecting_for_10_seconds() {
			// Join types the loopback address and connects; the new client object becomes the
			// local player.
			Join("127.0.0.1");
			Assert.True(Get<ClientSettings>("Client(Clone)").isLocalPlayer);
			Assert.NotNull(Get<ClientHandler>("Client(Clone)"));
			Assert.Equal("127.0.0.1", Manager.networkAddress);
			Assert.True(EngineDriver.Named("Connecting").activeSelf);
			// Connecting still shows after 498 frames and is off two frames later.
			Run("frames 498");
			Assert.True(EngineDriver.Named("Connecting").activeSelf);
			Run("frames 2");
			Assert.False(EngineDriver.Named("Connecting").activeSelf);
		}

		[Fact]
		public void B2_without_an_address_text_object_nothing_happens() {
			// With the text reference cleared, ConnectToServer prints nothing and spawns no
			// client.
			Get<ConnectButton>("ConnectButton").ip_text = null;
			Assert.Equal("", Run("send ConnectButton ConnectToServer", "frames 1"));
			Assert.Null(EngineDriver.Named("Client(Clone)"));
		}

		[Fact]
		public void B3_each_role_gets_its_view_and_the_chooser_is_removed() {
			Join("127.0.0.1");
			// Picking a spectator side removes the chooser, enables only that side's camera and
			// hides the HUD.
			Run("send ChooserCanvas(Clone) set_client_to_spectator_right", "frames 1");
			Assert.Null(EngineDriver.Named("ChooserCanvas(Clone)"));
			Assert.True(Get<Camera>("RightSpectatorCam").enabled);
			Assert.False(Get<Camera>("LeftSpectatorCam").enabled);
			Assert.False(Get<NetworkManagerHUD>("NetworkManager").showGUI);
			// The gamemaster and player roles spawn their own next canvas instead.
			Gamemaster("LoadLevel");
			Assert.NotNull(EngineDriver.Named("GamemasterCanvas(Clone)"));
			Join("127.0.0.1");
			Run("send ChooserCanvas(Clone) set_client_to_player", "frames 1");
			Assert.NotNull(EngineDriver.Named("PasswordCanvas(Clone)"));
		}

		[Fact]
		public void B3_the_server_keeps_only_a_held_type_or_a_team_the_password_allows() {
			Join("127.0.0.1");
			Run("send ChooserCanvas(Clone) set_client_to_spectator_left", "frames 1");
			var client = Get<ClientSettings>("Client(Clone)");
			Assert.Equal(ClientSettings.ClientType.None, client.type);
			// A spectator choice leaves the type as None, and asking for Player_Right is refused
			// until the password is bravo.
			client.CmdSetClientType(ClientSettings.ClientType.Player_Right);
			Assert.Equal(ClientSettings.ClientType.None, client.type);
			client.password = "bravo";
			client.CmdSetClientType(ClientSettings.ClientType.Player_Right);
			Assert.Equal(ClientSettings.ClientType.Player_Right, client.type);
		}

		[Fact]
		public void B4_team_password_takes_the_first_free_slot_and_a_wrong_one_changes_nothing() {
			Join("127.0.0.2");
			// A wrong password keeps the canvas up and takes no slot.
			Run("send ChooserCanvas(Clone) set_client_to_player", "frames 1", "send PasswordCanvas(Clone) set_password wrong", "frames 1");
			Assert.NotNull(EngineDriver.Named("PasswordCanvas(Clone)"));
			Assert.False(Manager.player_a_01_spawned);
			Run("send PasswordCanvas(Clone) set_password alpha", "frames 1");
			Assert.Null(EngineDriver.Named("PasswordCanvas(Clone)"));
			Assert.True(Manager.player_a_01_spawned);
			// The address is stored in the IPv4-mapped IPv6 form the server sees.
			Assert.Equal("::ffff:127.0.0.2", Manager.player_a_01_ip);
			Assert.Equal(new[] { "::ffff:127.0.0.2" }, Manager.players_left_ips);
			Assert.NotNull(EngineDriver.Named("Flag_A_01(Clone)"));
			Assert.Equal(Position("A_Player_01_Spawn"), Position("A_Player_01(Clone)"));
			Assert.True(Get<CharacterMovement>("A_Player_01(Clone)").isLocalPlayer);
		}

		[Fact]
		public void B4_each_team_fills_its_own_slots_in_order_and_a_full_team_spawns_nothing() {
			// Six alpha players share five slots: only five clones and five stored addresses
			// appear, though the sixth client is still typed Player_Left; bravo then takes only
			// B's first slot.
			for(int i = 0; i < 6; i++)
				Player("127.0.0.1", "alpha");
			Player("127.0.0.1", "bravo");
			Assert.Equal(5, Manager.players_left_ips.Count);
			Assert.Equal(Position("A_Player_05_Spawn"), Position("A_Player_05(Clone)"));
			Assert.Equal(ClientSettings.ClientType.Player_Left, EngineDriver.objects.Last(go => go.name == "Client(Clone)" && go.GetComponent<ClientSettings>().password == "alpha").GetComponent<ClientSettings>().type);
			Assert.Equal(5, Enumerable.Range(1, 5).Sum(n => Count("A_Player_0" + n + "(Clone)")));
			Assert.Equal(Position("B_Player_01_Spawn"), Position("B_Player_01(Clone)"));
			Assert.True(Manager.player_b_01_spawned && !Manager.player_b_02_spawned);
		}

		[Fact]
		public void B4_a_phone_client_goes_straight_to_the_password_canvas() {
			// An Android start skips the chooser and goes straight to the password canvas.
			Start("002", true);
			Run("frames 1");
			Join("127.0.0.1");
			Assert.Null(EngineDriver.Named("ChooserCanvas(Clone)"));
			Run("send PasswordCanvas(Clone) set_password bravo", "frames 1");
			Assert.True(Manager.player_b_01_spawned);
		}

		[Fact]
		public void B5_a_rejoining_address_gets_its_slot_back_where_it_last_headed() {
			Player("127.0.0.2", "alpha");
			Gamemaster("StartMatch");
			// Stepping to (1, 0) stores that position, so a reconnect from the same address
			// returns to slot A_01 there, already started, with no second slot or address entry.
			Run("frames 160", "key RightArrow 1", "frames 30");
			Assert.Equal(new Vector3(1, 0, 0), Manager.player_a_01_last_pos);
			Run("send NetworkManager StopClient", "frames 1");
			Player("127.0.0.2", "alpha");
			Assert.Equal(new Vector3(1, 0, 0), Position("A_Player_01(Clone)"));
			Assert.True(Get<CharacterMovement>("A_Player_01(Clone)").match_started);
			Assert.False(Manager.player_a_02_spawned);
			Assert.Single(Manager.players_left_ips);
		}

		[Fact]
		public void B5_a_loopback_client_never_rejoins_an_old_slot() {
			Player("127.0.0.1", "alpha");
			Run("send NetworkManager StopClient", "frames 1");
			// A loopback reconnect takes slot 02 at its spawn point instead.
			Player("127.0.0.1", "alpha");
			Assert.True(Manager.player_a_02_spawned);
			Assert.Equal(Position("A_Player_02_Spawn"), Position("A_Player_02(Clone)"));
		}

		[Fact]
		public void B6_load_level_resets_every_slot_and_changes_the_server_scene() {
			Player("127.0.0.2", "alpha");
			Player("127.0.0.3", "bravo");
			// LoadLevel clears both slots' flags, addresses and lists, and sets the network scene
			// to Playscene.
			Gamemaster("LoadLevel");
			Assert.False(Manager.player_a_01_spawned || Manager.player_b_01_spawned);
			Assert.Equal("", Manager.player_a_01_ip + Manager.player_b_01_ip);
			Assert.Empty(Manager.players_left_ips.Concat(Manager.players_right_ips));
			Assert.Equal("Playscene", UnityEngine.Networking.NetworkManager.networkSceneName);
		}

		[Fact]
		public void B7_start_match_runs_the_countdown_readies_players_and_flags_descend() {
			Player("127.0.0.2", "alpha");
			Gamemaster("StartMatch");
			// Two frames after StartMatch the match is started and effect_3 has played, but the
			// player is not ready yet.
			var output = Run("frames 2");
			Assert.True(Get<MatchManager>("MatchManager").match_started);
			Assert.Contains("Sound: EffectsManager plays effect_3 once", output);
			Assert.False(Get<CharacterMovement>("A_Player_01(Clone)").match_started);
			Run("frames 10");
			// After ten more frames the countdown has moved away from (1, 1, 1).
			Assert.NotEqual(Vector3.one, Position("Countdown(Clone)"));
			// By 152 frames the player is ready and the flag has dropped below y 20; 250 frames
			// later it is gone.
			Run("frames 140");
			Assert.True(Get<CharacterMovement>("A_Player_01(Clone)").match_started);
			Assert.True(Position("Flag_A_01(Clone)").y < 20);
			Run("frames 250");
			Assert.Null(EngineDriver.Named("Flag_A_01(Clone)"));
		}

		[Fact]
		public void B7_a_player_joining_after_the_start_gets_no_flag() {
			Gamemaster("StartMatch");
			// Joining after StartMatch still takes the slot but spawns no flag.
			Player("127.0.0.2", "alpha");
			Assert.True(Manager.player_a_01_spawned);
			Assert.Null(EngineDriver.Named("Flag_A_01(Clone)"));
		}
	}
}
