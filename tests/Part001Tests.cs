/*
 * Checks part 001 one behaviour per test. Each test gets a freshly started 001 scene, drives the
 * CanvasPipe or the on-screen buttons through Run, and reads back positions, animator flags and
 * component fields. Frame counts are picked to land just before or just after a timed change, so a
 * test often asserts a state, runs a frame or two more and asserts the opposite.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Tests.Game;

namespace Tests {
	// The A jobs through the host's 001 scene: the character at the origin, Block to its right,
	// AnimatedBlock above, StandardBlock below, TeleporterA two tiles left, TeleporterB at (-2, 3).
	public class Part001Tests {
		/// <summary>
		/// xUnit builds a new instance for each test, so every test starts from the layout in the
		/// class comment.
		/// </summary>
		public Part001Tests() {
			Start("001");
		}

		static RemoteController Remote { get { return Get<RemoteController>("RemoteController"); } }

		[Fact]
		public void A1_server_starts_and_registers_with_the_master_server() {
			var output = Run("click Server");
			Assert.Contains("Start Server", output);
			Assert.Contains("Server initialized.", output);
			MasterServer.RequestHostList("CaptureThePyramidGame");
			// Exactly one host must be listed after the Server click, with the game's name, an
			// empty comment and port 25000.
			var host = Assert.Single(MasterServer.PollHostList());
			Assert.Equal(("Capture the Pyramid", "", 25000), (host.gameName, host.comment, host.port));
		}

		[Fact]
		public void A2_client_lists_the_host_connects_and_its_network_copy_is_removed() {
			// The frame after Client lets the host list fill before "screen" prints the drawn
			// labels, and the frame after Connect lets the network copy be instantiated and
			// cleaned up.
			var output = Run("click Server", "click Client", "frames 1", "screen", "click Connect", "frames 1");
			Assert.Contains("screen: label \"Capture the Pyramid 0 / 32\" | label \"[127.0.0.1:25000 ]\" | label \"\" | button \"Connect\"", output);
			Assert.Contains("Network: instantiated player_character(Clone) at (0.00, 5.00, 0.00)", output);
			Assert.Contains("Network: removed the RPCs of ViewID 1", output);
			Assert.Null(EngineDriver.Named("player_character(Clone)"));
		}

		[Fact]
		public void A3_display_enables_exactly_the_chosen_camera() {
			Run("click Server", "click Display", "frames 1", "click Connect", "frames 1");
			Assert.True(Get<NetworkManager>("NetworkManager").choose_cam);
			Assert.Contains("button \"DisplayCamera1\"", EngineDriver.drawn);
			Run("click DisplayCamera2");
			// Every camera in the scene is checked, so choosing one must leave all the others
			// disabled, not just enable the chosen one.
			var enabled = Object.FindObjectsOfType(typeof(Camera)).Cast<Camera>().Where(cam => cam.enabled);
			Assert.Equal("DisplayCamera2", Assert.Single(enabled).name);
		}

		[Fact]
		public void A4_each_client_button_logs_its_word_where_the_code_lays_it_out() {
			var network_manager = Get<NetworkManager>("NetworkManager");
			// Each tuple is a click point and the word DrawClientUi should print for it; Walk Left
			// and Walk Right sit 84 units either side of Crouch's x 350, and Jump is 84 less in y.
			foreach(var (x, y, word) in new[] { (350, 390, "Crouch"), (266, 390, "Walk Left"), (434, 390, "Walk Right"), (350, 306, "Jump"), (900, 340, "Shoot") }) {
				EngineDriver.click_point = new Vector2(x, y);
				// Trim drops the line ending so only the printed word is compared.
				Assert.Equal(word, Capture(network_manager.DrawClientUi).Trim());
			}
		}

		[Fact]
		public void A5_canvas_input_sets_flags_refusing_moves_and_attacks_mid_step_but_not_highlight() {
			// Ten frames into the left step the character is still moving, so the following
			// move_up and attack are refused while highlight still goes through.
			Run("send CanvasPipe move_left true", "frames 10", "send CanvasPipe move_up true", "send CanvasPipe attack true", "send CanvasPipe highlight true");
			Assert.True(Remote.move_left && Remote.moving && Remote.highlight);
			Assert.False(Remote.move_up || Remote.action);
		}

		[Fact]
		public void A6_a_step_goes_one_unit_flips_and_clears_the_flags_on_arrival() {
			Run("send CanvasPipe move_left true", "frames 10");
			Assert.True(Get<Animator>("Character").GetBool("Walk"));
			Run("frames 45");
			Assert.Equal(new Vector3(-1, 0, 0), Position("Character"));
			// Facing left shows as a negative x scale on both the character and its colliders
			// object.
			Assert.Equal(-1, EngineDriver.Named("Character").transform.localScale.x);
			Assert.Equal(-1, EngineDriver.Named("colliders").transform.localScale.x);
			Assert.Equal(direction.LEFT, Get<CTP_Character_2D>("Character").facing_direction);
			Assert.False(Remote.move_left || Remote.moving || Get<Animator>("Character").GetBool("Walk"));
		}

		[Fact]
		public void A6_a_side_holding_a_block_refuses_the_step() {
			// Block sits one unit right of the origin, so 60 frames bring no movement and the
			// flags are cleared.
			Run("send CanvasPipe move_right true", "frames 60");
			Assert.Equal(new Vector3(0, 0, 0), Position("Character"));
			Assert.False(Remote.move_right || Remote.moving);
			// Reloading and moving both objects repeats the check away from the origin, so the
			// refusal does not depend on the starting tile.
			EngineDriver.LoadLevel("NewAssets");
			EngineDriver.Named("Character").transform.position = new Vector3(3, 0, 0);
			EngineDriver.Named("Block").transform.position = new Vector3(4, 0, 0);
			Run("send CanvasPipe move_right true", "frames 60");
			Assert.Equal(new Vector3(3, 0, 0), Position("Character"));
		}

		[Fact]
		public void A7_attack_takes_100_and_destroys_a_block_without_animator_at_0() {
			// One attack takes Block from its 200 (see A13) to 100 and turns the right-side
			// highlight red.
			Run("send CanvasPipe attack true", "frames 1");
			Assert.Equal(100, Get<HitPoints>("Block").current_hitpoints);
			Assert.Equal(Color.red, Get<Renderer>("collision_right_highlight").material.color);
			// The second attack brings it to 0; having no animator, it is destroyed within two
			// frames and the highlight returns to white.
			Run("send CanvasPipe attack true", "frames 2");
			Assert.Null(EngineDriver.Named("Block"));
			Assert.Equal(Color.white, Get<Renderer>("collision_right_highlight").material.color);
		}

		[Fact]
		public void A7_a_block_with_animator_only_sets_hp_percent_and_stays() {
			Run("send CanvasPipe move_up true", "frames 1");
			// Ten attacks on AnimatedBlock are enough to bring its hp_percent to 0, yet the object
			// is kept.
			for(int i = 0; i < 10; i++)
				Run("send CanvasPipe attack true", "frames 1");
			var animator = Get<Animator>("AnimatedBlock");
			Assert.True(animator.enabled);
			Assert.Equal(0, animator.GetFloat("hp_percent"));
			Assert.NotNull(EngineDriver.Named("AnimatedBlock"));
		}

		[Fact]
		public void A8_highlight_shows_4_seconds_and_highlight_player_11() {
			var sprite = Get<SpriteRenderer>("Highlight");
			// After 199 frames the sprite still shows and after 201 it does not, bracketing the
			// end of the 4-second window.
			Run("send CanvasPipe highlight true", "frames 199");
			Assert.True(sprite.enabled);
			Run("frames 2");
			Assert.False(sprite.enabled);
			// highlight_player keeps it longer: on after 549 frames, off after 551.
			Run("send Character highlight_player", "frames 549");
			Assert.True(sprite.enabled);
			Run("frames 2");
			Assert.False(sprite.enabled);
		}

		[Fact]
		public void A9_drilling_wears_reddens_grows_and_destroys_the_block() {
			// After 25 frames the drill is running: Drill and Walk_V are set, particles play and
			// the block's red channel is above 0.4.
			Run("send CanvasPipe move_down true", "frames 25");
			Assert.True(Get<Animator>("Character").GetBool("Drill") && Get<Animator>("Character").GetBool("Walk_V"));
			Assert.True(Get<ParticleSystem>("Particles").isPlaying);
			Assert.True(Get<Renderer>("StandardBlock").material.color.r > 0.4f);
			// After 55 frames the block has grown past scale 1, and after 100 it has been
			// destroyed.
			Run("frames 30");
			Assert.True(EngineDriver.Named("StandardBlock").transform.localScale.x > 1);
			Run("frames 45");
			Assert.Null(EngineDriver.Named("StandardBlock"));
		}

		[Fact]
		public void A10_a_still_character_is_carried_to_the_paired_pad_and_both_rest_5_seconds() {
			// The first step brings the character to (-1, 0) and the second onto TeleporterA at
			// (-2, 0); 52 frames later the paired pad B is already animating.
			Run("send CanvasPipe move_left true", "frames 55", "send CanvasPipe move_left true", "frames 52");
			Assert.True(Get<Animator>("TeleporterB").GetBool("teleporting"));
			// Another 155 frames leave the character on B's (-2, 3), with both pads inactive and A
			// faded below alpha 0.6.
			Run("frames 155");
			Assert.Equal(new Vector3(-2, 3, 0), Position("Character"));
			Assert.False(Get<Animator>("TeleporterA").GetBool("teleporting"));
			Assert.False(Get<Teleporter>("TeleporterA").is_active || Get<Teleporter>("TeleporterB").is_active);
			Assert.True(Get<Renderer>("TeleporterA").material.color.a < 0.6f);
			// Stepping off and waiting 100 frames makes both pads active again.
			Run("send CanvasPipe move_right true", "frames 100");
			Assert.True(Get<Teleporter>("TeleporterA").is_active && Get<Teleporter>("TeleporterB").is_active);
		}

		[Fact]
		public void A11_camera_holds_within_max_distance_then_follows_in_xy() {
			// One step keeps the character within the camera's distance, so the camera stays put;
			// after a second step its x follows the character while z stays at -10.
			Run("send CanvasPipe move_left true", "frames 55");
			Assert.Equal(new Vector3(0, 0, -10), Position("MainCamera"));
			Run("send CanvasPipe move_left true", "frames 65");
			Assert.Equal(Position("Character").x, Position("MainCamera").x);
			Assert.Equal(-10, Position("MainCamera").z);
		}

		[Fact]
		public void A12_sprite_shadow_is_received() {
			Assert.True(Get<Renderer>("Ground").receiveShadows);
		}

		[Fact]
		public void A13_reload_loads_NewAssets_anew() {
			// The attack first lowers Block to 100, so reading 200 after the reload shows the
			// scene was loaded fresh.
			Run("send CanvasPipe attack true", "frames 1");
			var output = Run("send SceneManager reload_scene", "frames 2");
			Assert.Contains("Loaded level NewAssets", output);
			Assert.Equal(200, Get<HitPoints>("Block").current_hitpoints);
		}
	}
}
