/*
 * Builds part 001's scene from code. Register ties the level name to Create, which EngineDriver
 * calls when that level loads. Create sets up a networked player prefab and two NetworkManager
 * objects that share cameras and spawn points. It then makes the character with four side trigger
 * detectors that are wired into CTP_Character_2D and a shared RemoteController, blocks with hit
 * points, two teleporter pads that point at each other, and a camera that follows the character.
 */
using UnityEngine;
using static Host.Build;

namespace Host {
	// 001_part's scene "NewAssets", one unit a tile: the character at the origin, a block to its right,
	// an animated block above, a drillable block below, two teleporter pads to the left.
	public static class Scene001 {
		public static void Register() {
			EngineDriver.RegisterScene("NewAssets", Create);
		}

		static void Create() {
			// One texture serves as both the background and the button texture of every manager.
			var button = Asset<Texture2D>("button");
			var player_character = Make("player_character");
			// InstantiateCheck's nView is the NetworkView on the same prefab object.
			player_character.Add<InstantiateCheck>().nView = player_character.Add<NetworkView>();
			EngineDriver.Prefab(player_character);
			var spawn_a = Make("spawn_a", 0, 5);
			var spawn_b = Make("spawn_b", 5, 5);
			var cameras = new[] { Make("DisplayCamera1", 0, 10).Add<Camera>(), Make("DisplayCamera2", 10, 10).Add<Camera>() };
			// The game server's machine, then this machine.
			foreach(var machine in new[] { Make("ServerMachine"), Make("NetworkManager", tag: "NetworkManager") })
				machine.Add<NetworkManager>(nm => {
					// Both managers get identical settings; only the second carries the
					// "NetworkManager" tag, so a lookup by that tag finds only it.
					nm.bg_texture = button;
					nm.btn_texture = button;
					nm.display_cams = cameras;
					nm.player_character = player_character;
					nm.spawn_a = spawn_a;
					nm.spawn_b = spawn_b;
				});

			var character = Make("Character");
			character.Add<Animator>();
			character.Add<Rigidbody2D>();
			// The body is 0.9 wide, spanning -0.45 to 0.45, so it stays clear of a block one tile
			// away, which starts at 0.5.
			character.Box(0.9f, false);
			var colliders = Make("colliders", 0, 0, character);
			// Each side is a 0.5 trigger centred half a tile out. The right one at x 0.5 spans
			// 0.25 to 0.75 and overlaps a block at x 1 (0.5 to 1.5). Its own highlight sprite
			// child goes to its BlockDetector.
			GameObject Side(string name, float x, float y) {
				var side = Make(name, x, y, colliders);
				side.Box(0.5f, true);
				var highlight_object = Make(name + "_highlight", 0, 0, side);
				highlight_object.Add<SpriteRenderer>();
				side.Add<BlockDetector>().highlight_object = highlight_object;
				return side;
			}
			var highlight = Make("Highlight", 0, 0, character);
			highlight.Add<SpriteRenderer>().enabled = false;
			highlight.Add<Highlight>();
			var remote = Make("RemoteController");
			remote.Add<RemoteController>();
			character.Add<CTP_Character_2D>(c => {
				// The same RemoteController object also becomes CanvasPipe's
				// controller_network_node below.
				c.m_remote_controller = remote.GetComponent<RemoteController>();
				c.collision_up = Side("collision_up", 0, 0.5f);
				c.collision_down = Side("collision_down", 0, -0.5f);
				c.collision_left = Side("collision_left", -0.5f, 0);
				c.collision_right = Side("collision_right", 0.5f, 0);
				c.colliders = colliders;
				c.highlight = highlight;
			});
			Make("CanvasPipe").Add<CanvasPipe>().controller_network_node = remote;

			// The block at (1, 0) lies in collision_right's reach with 200 hit points; the one
			// above has its Animator disabled and HitPoints left at their default.
			var block = Make("Block", 1, 0);
			block.Box(1, false);
			block.Add<HitPoints>().hitpoints = 200;
			var animated_block = Make("AnimatedBlock", 0, 1);
			animated_block.Box(1, false);
			animated_block.Add<Animator>().enabled = false;
			animated_block.Add<HitPoints>();

			// The block below is a trigger box tinted grey, with a particle child passed to
			// StandardBlock and 40 hit points.
			var standard_block = Make("StandardBlock", 0, -1);
			standard_block.Box(1, true);
			standard_block.Add<SpriteRenderer>().material.color = new Color(0.4f, 0.4f, 0.4f, 1);
			var particles = Make("Particles", 0, 0, standard_block);
			particles.Add<ParticleSystem>();
			standard_block.Add<StandardBlock>(s => { s.hitpoints = 40; s.m_particle_system = particles; });

			var pad_a = Make("TeleporterA", -2, 0);
			var pad_b = Make("TeleporterB", -2, 3);
			// The tuple pairs make each pad target the other one.
			foreach(var (pad, target) in new[] { (pad_a, pad_b), (pad_b, pad_a) }) {
				pad.Box(1, true);
				pad.Add<SpriteRenderer>();
				// Each pad gets its own controller: it starts in idle, the first state added,
				// moves to teleport when "teleporting" is set as a bool or trigger, and returns to
				// idle after 0.5 seconds.
				var controller = new AnimatorController();
				var idle = controller.AddState("idle");
				var teleport = controller.AddState("teleport", new TeleporterAnim());
				idle.AddTransition(teleport, "teleporting", AnimatorConditionMode.If);
				teleport.length = 0.5f;
				teleport.next = idle;
				pad.Add<Animator>().controller = controller;
				pad.Add<Teleporter>().target_teleporter = target;
			}

			var main_camera = Make("MainCamera");
			main_camera.transform.position = new Vector3(0, 0, -10);
			main_camera.Add<Camera>();
			// The camera sits at z -10 in front of the scene and follows the character with
			// max_distance 2.
			main_camera.Add<Camera_Offset_Follow>(follow => { follow.target = character; follow.max_distance = 2; });
			var ground = Make("Ground");
			ground.Add<SpriteRenderer>();
			ground.Add<Enable_Sprite_Shadow>();
			Make("SceneManager").Add<SceneManager>();
		}
	}
}
