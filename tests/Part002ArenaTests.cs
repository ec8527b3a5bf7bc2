/*
 * Checks the part 002 arena with one team player and the gamemaster joined through Game's helpers.
 * Ready puts a player in its team's first slot, starts the match and waits out the countdown. Walk
 * sends one move every 30 frames, long enough for a one-tile step, and returns the printed output
 * for sound and spawn checks. Spring builds on Ready and leaves team A's player on the landing pad
 * at (3, 4). Tests then read block hit points, animator states, teleport flags and what the server
 * spawned.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Tests.Game;

namespace Tests {
	// B8-B22 through the host's "GUI" scene. Team A's first slot starts at (0, 0): the stone at (2, 0),
	// the bomb at (1, -1), the spring at (3, 0) throwing to (3, 4), the teleporter from (4, 4) to
	// (4, 0). Team B's first slot starts at (6, -2), below the music trigger (6, 0), beside the glass
	// detector (5, 0) and the goal (7, 0).
	public class Part002ArenaTests {
		public Part002ArenaTests() {
			// Start loads the boot scene, and the extra frame lets it load GUI before any test
			// joins.
			Start("002");
			Run("frames 1");
		}

		// A player takes the first slot of the team, and the gamemaster starts the match.
		static CharacterMovement Ready(string password) {
			// Joining from a non-loopback address, "alpha" picks team A and "bravo" team B.
			Player("127.0.0.2", password);
			Gamemaster("StartMatch");
			// 160 frames cover the countdown; B7 shows players become ready between 12 and 152
			// frames after StartMatch.
			Run("frames 160");
			return Get<CharacterMovement>((password == "alpha" ? "A" : "B") + "_Player_01(Clone)");
		}

		static string Walk(params string[] steps) {
			// Each move is followed by 30 frames, enough for a step to finish (see B8), so the
			// next move starts from a standing character.
			return string.Concat(steps.Select(step => Run("send PlayerCanvas(Clone) move_" + step, "frames 30")));
		}

		// Team A's player up to the spring, thrown to the landing pad.
		static CharacterMovement Spring() {
			var player = Ready("alpha");
			// Up to (0, 1), three tiles right to (3, 1), then down onto the spring at (3, 0).
			Walk("up", "right", "right", "right", "down");
			// 60 frames end the flight on (3, 4), as B12 shows.
			Run("frames 60");
			return player;
		}

		[Fact]
		public void B8_arrow_key_steps_one_tile_walking_and_stores_the_slot_position() {
			var player = Ready("alpha");
			// After 5 frames Walk is set mid-step; 25 frames later the player stands on (1, 0),
			// idle, and the manager holds the same position for the slot.
			Run("key RightArrow 1", "frames 5");
			Assert.True(player.m_anim.GetBool("Walk"));
			Run("frames 25");
			Assert.Equal(new Vector3(1, 0, 0), player.transform.position);
			Assert.False(player.m_anim.GetBool("Walk"));
			Assert.Equal(new Vector3(1, 0, 0), Manager.player_a_01_last_pos);
		}

		[Fact]
		public void B8_no_step_before_the_match() {
			Player("127.0.0.2", "alpha");
			// Without StartMatch the key press moves nobody.
			Run("key RightArrow 1", "frames 30");
			Assert.Equal(new Vector3(0, 0, 0), Position("A_Player_01(Clone)"));
		}

		[Fact]
		public void B8_a_step_only_when_standing_still_never_into_a_block_and_left_mirrors() {
			var player = Ready("alpha");
			// move_down arrives 5 frames into the right step while the player is still moving, so
			// it is dropped and the step ends on (1, 0).
			Run("send PlayerCanvas(Clone) move_right", "frames 5", "send PlayerCanvas(Clone) move_down", "frames 25");
			Assert.Equal(new Vector3(1, 0, 0), player.transform.position);
			// The stone at (2, 0) refuses a further right step.
			Walk("right");
			Assert.Equal(new Vector3(1, 0, 0), player.transform.position);
			Walk("left");
			Assert.Equal(CharacterMovement.FacingDir.Left, player.facing);
			Assert.Equal(-1, player.transform.localScale.x);
			Assert.Equal(-1, player.character_collision_root.transform.localScale.x);
		}

		[Fact]
		public void B9_ten_hits_break_the_facing_block_which_leaves_an_impulse() {
			var player = Ready("alpha");
			Walk("right");
			// One hit takes 10 percent, plays effect_4 and switches to Hit, which returns to idle
			// 20 frames later.
			var output = Run("send PlayerCanvas(Clone) hit", "frames 1");
			Assert.Equal(90, Get<BlockHitPoints>("Stone").hitpoint_percent);
			Assert.Contains("Sound: EffectsManager plays effect_4 once", output);
			Assert.Equal("Hit", player.m_anim.current_state);
			Run("frames 20");
			Assert.Equal("idle", player.m_anim.current_state);
			// Nine hits leave the stone at 10 percent; the tenth destroys it within two frames and
			// spawns an impulse that is gone 30 frames on.
			for(int i = 0; i < 8; i++)
				Run("send PlayerCanvas(Clone) hit", "frames 1");
			Assert.NotNull(EngineDriver.Named("Stone"));
			output = Run("send PlayerCanvas(Clone) hit", "frames 2");
			Assert.Null(EngineDriver.Named("Stone"));
			Assert.Contains("NetworkServer: spawned Impulse(Clone)", output);
			Assert.Contains("Sound: EffectsManager plays effect_0 once", output);
			Run("frames 30");
			Assert.Null(EngineDriver.Named("Impulse(Clone)"));
		}

		[Fact]
		public void B10_highlight_shows_4_seconds() {
			Ready("alpha");
			Run("send PlayerCanvas(Clone) activate_highlight", "frames 2");
			Assert.True(Get<SpriteRenderer>("highlight").enabled);
			Run("frames 201");
			Assert.False(Get<SpriteRenderer>("highlight").enabled);
		}

		[Fact]
		public void B11_a_bomb_explodes_each_listed_block_and_goes() {
			Ready("alpha");
			// Right to (1, 0), then down onto the bomb at (1, -1); two explosions appear, one for
			// each listed block.
			var output = Walk("right", "down") + Run("frames 2");
			Assert.Equal(2, Count("Explosion(Clone)"));
			Assert.Null(EngineDriver.Named("BombStone1"));
			Assert.Null(EngineDriver.Named("BombStone2"));
			Assert.Null(EngineDriver.Named("Bomb"));
			Assert.Contains("Sound: EffectsManager plays effect_6 once", output);
		}

		[Fact]
		public void B12_a_spring_throws_to_its_target_and_the_landing_pad_ends_the_flight() {
			var player = Ready("alpha");
			// The walk ends on the spring, which sets teleporting at speed 4 and removes itself;
			// after 60 frames the player rests on (3, 4) at speed 2 again.
			var output = Walk("up", "right", "right", "right", "down");
			Assert.True(player.is_teleporting);
			Assert.Equal(4, player.movement_speed);
			Assert.Null(EngineDriver.Named("Spring"));
			Assert.Contains("Sound: EffectsManager plays effect_1 once", output);
			Run("frames 60");
			Assert.Equal(new Vector3(3, 4, 0), player.transform.position);
			Assert.False(player.is_teleporting);
			Assert.Equal(2, player.movement_speed);
		}

		[Fact]
		public void B12_a_spring_without_a_target_launches_nobody() {
			var player = Spring();
			// Stepping left and back returns to (3, 4) with no arrival printed, so no launch
			// happened.
			var output = Walk("left", "right");
			Assert.Equal(new Vector3(3, 4, 0), player.transform.position);
			Assert.DoesNotContain("Player arrived", output);
		}

		[Fact]
		public void B13_an_active_pad_carries_to_its_pair_which_ends_the_teleport() {
			var player = Spring();
			// A right step from (3, 4) onto the pad at (4, 4) sets teleporting at speed 6 and
			// triggers both pad animators; 30 frames later the player is on (4, 0) at speed 2, and
			// TeleporterA is inactive.
			var output = Walk("right");
			Assert.True(player.is_teleporting && player.movement_speed == 6);
			Assert.True(Get<Animator>("TeleporterA").IsTriggerSet("teleport") && Get<Animator>("TeleporterB").IsTriggerSet("teleport"));
			Assert.Contains("Sound: EffectsManager plays effect_2 once", output);
			Run("frames 30");
			Assert.Equal(new Vector3(4, 0, 0), player.transform.position);
			Assert.False(player.is_teleporting);
			Assert.Equal(2, player.movement_speed);
			Assert.False(Get<TeleporterControl>("TeleporterA").is_active);
		}

		[Fact]
		public void B13_a_pad_without_a_target_still_ends_the_teleport() {
			var player = Spring();
			// With B's target cleared, arriving still ends the teleport.
			Get<TeleporterControl>("TeleporterB").target_teleporter = null;
			Walk("right");
			Run("frames 30");
			Assert.False(player.is_teleporting);
		}

		[Fact]
		public void B14_entering_the_glass_detector_frees_its_stone() {
			Ready("bravo");
			// From (6, -2) two ups reach (6, 0), and a left step enters the detector at (5, 0).
			Walk("up", "up", "left");
			Assert.False(Get<Rigidbody2D>("GlassStone").isKinematic);
		}

		[Fact]
		public void B15_team_2_wins_everyone_celebrates_and_is_told_to_disconnect() {
			var player = Ready("bravo");
			var goal = Get<WinCondition>("Goal");
			var circle = Get<CircleDestroy>("CircleDestroy");
			// Two ups and a right step reach the goal at (7, 0).
			var output = Walk("up", "up", "right");
			Assert.Contains("Sound: MusicManager stops", output);
			Assert.Contains("Sound: EffectsManager plays effect_7 once", output);
			Assert.Contains("NetworkServer: spawned TeamALost(Clone)", output);
			Assert.Contains("NetworkServer: spawned TeamBWins(Clone)", output);
			// Only team B's win scene and team A's loss scene are spawned.
			Assert.DoesNotContain("TeamAWins", output);
			Assert.True(player.win_animation && player.should_disconnect && goal.already_won && circle.enabled);
			// The client's ExitSplash ended the one scene; the server's next frame sets match_done.
			EngineDriver.Send(goal, "Update");
			Assert.True(goal.GetComponent<Animator>().GetBool("match_done"));
		}

		[Fact]
		public void B15_team_1_spawns_its_own_scenes() {
			Spring();
			// After Spring, the pad teleport lands on (4, 0), and three right steps through (5, 0)
			// and (6, 0) reach the goal.
			var output = Walk("right") + Run("frames 30") + Walk("right", "right", "right");
			Assert.Contains("NetworkServer: spawned TeamAWins(Clone)", output);
			Assert.Contains("NetworkServer: spawned TeamBLost(Clone)", output);
		}

		[Fact]
		public void B15_a_second_goal_entry_changes_nothing() {
			var player = Ready("bravo");
			// With the goal marked as won beforehand, the entry prints nothing containing "Team"
			// and sets no player flags.
			Get<WinCondition>("Goal").already_won = true;
			var output = Walk("up", "up", "right");
			Assert.DoesNotContain("Team", output);
			Assert.False(player.win_animation || player.should_disconnect);
		}

		[Fact]
		public void B16_the_enabled_circle_grows_zeroing_blocks_and_removing_special_ones() {
			var circle = Get<CircleDestroy>("CircleDestroy");
			var far_stone = Get<BlockHitPoints>("FarStone");
			circle.enabled = true;
			// In 11 frames the radius reaches 2.3 to three decimals; SpecialBlock is removed,
			// FarStone drops to 0 percent and is removed, and Stone keeps 1000 hit points.
			Run("frames 11");
			Assert.Equal(2.3f, circle.col.radius, 3);
			Assert.Null(EngineDriver.Named("SpecialBlock"));
			Assert.Equal(0, far_stone.hitpoint_percent);
			Assert.Null(EngineDriver.Named("FarStone"));
			Assert.Equal(1000, Get<BlockHitPoints>("Stone").current_hitpoints);
		}

		[Fact]
		public void B17_a_player_told_to_disconnect_stops_the_client_and_exits_after_5_seconds() {
			Ready("alpha");
			var manager = Manager;
			// The disconnect command stops the clients within a frame and loads ExitSplash; the
			// exit comes after 252 frames, not 251.
			var output = Run("send MatchManager CmdDisconnectPlayers", "frames 1");
			Assert.True(manager.client_should_disconnect);
			Assert.Contains("NetworkManager: clients stopped", output);
			Assert.Equal("ExitSplash", Application.loadedLevelName);
			Assert.DoesNotContain("Exiting", Run("frames 250"));
			Assert.Contains("Exiting", Run("frames 1"));
			Assert.True(EngineDriver.quit);
		}

		[Fact]
		public void B18_the_faster_track_starts_once_and_track_commands_check_the_index() {
			Ready("bravo");
			var music = Get<MusicManager>("MusicManager");
			// The path enters the music trigger at (6, 0) twice, via (6, -1) and then back from
			// (5, 0), yet the looped track_1 starts exactly once.
			var output = Walk("up", "up", "left", "right");
			Assert.Single(output.Split('\n'), line => line == "Sound: MusicManager plays track_1 looped");
			// Index 2 leaves track_1 as the last played track, so it is treated as out of range;
			// index 0 plays track_0.
			music.CmdPlayTrack(2, false);
			Assert.Equal("track_1", music.source.last_played.name);
			music.CmdPlayTrack(0, false);
			Assert.Equal("track_0", music.source.last_played.name);
			music.CmdStopTrack();
			Assert.False(music.source.isPlaying);
		}

		[Fact]
		public void B19_a_clip_in_range_plays_once_and_one_out_of_range_nothing() {
			var effects = Get<EffectsManager>("EffectsManager");
			// PlayClip(9) and CmdPlayClip(-1) print nothing, while index 8 plays, so the valid
			// range includes 8 but not 9.
			Assert.Equal("", Capture(() => { effects.PlayClip(9); effects.CmdPlayClip(-1); }));
			effects.CmdPlayClip(8);
			Assert.Equal("effect_8", effects.source.last_played.name);
		}

		[Fact]
		public void B20_flag_and_portrait_states_signal_each_other() {
			// Starting again restarts part 002, so the 61 frames count from the load.
			Start("002");
			var output = Run("frames 61");
			Assert.True(Get<Animator>("Flag").GetBool("FlagReady") && Get<Animator>("Flag").GetBool("CharacterReady"));
			Assert.True(Get<Animator>("Portrait").GetBool("FlagReady"));
			Assert.Contains("Sound: EffectsManager plays effect_8 once", output);
			Assert.Contains("Sound: EffectsManager plays effect_5 once", output);
		}

		[Fact]
		public void B21_disabling_menus_hides_the_canvas_children_only() {
			Run("send MenuManager disable_all_menues");
			// Only the menus under the canvas are hidden; MainMenuButton stays active.
			Assert.False(EngineDriver.Named("MainMenu").activeSelf || EngineDriver.Named("OptionsMenu").activeSelf);
			Assert.True(EngineDriver.Named("MainMenuButton").activeSelf);
		}

		[Fact]
		public void B22_fade_holds_opaque_black_then_reaches_transparent_after_5_seconds() {
			var renderer = Get<Renderer>("FadeOverlay");
			// The overlay is opaque black after 160 frames, partly faded at 200 and below alpha
			// 0.02 at 260.
			Run("frames 160");
			Assert.Equal(new Color(0, 0, 0, 1), renderer.material.color);
			Run("frames 40");
			Assert.True(renderer.material.color.a < 1);
			Run("frames 60");
			Assert.True(renderer.material.color.a < 0.02f);
		}
	}
}
