/*
 * Builds part 002's scenes from code. Register keeps the android flag and ties the three level
 * names to their builders. Gui sets up the effects and match objects and a CustomNetManager that
 * holds the team passwords and ten flag prefabs. It also makes ten character prefabs, one for each
 * team slot, and a client player prefab that carries them along with three canvas prefabs, then
 * starts the server. After that it adds the connect UI and cameras, and Arena lays out the objects
 * on team A's first row. Controller, CanvasPrefab, Clips and Character are the helpers used along
 * the way.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using static Host.Build;

namespace Host {
	// 002_part's scenes: the first scene "Boot", "GUI" with the lobby and the arena (one unit a tile,
	// team A's first spawn point at the origin), and "ExitSplash".
	public static class Scene002 {
		/// <summary>
		/// These are copied into CustomNetManager's pw_team_a and pw_team_b in Gui.
		/// </summary>
		public const string password_team_a = "alpha";
		public const string password_team_b = "bravo";
		/// <summary>
		/// Static: set by Register before any scene is built and read later when Gui fills
		/// ClientSettings.
		/// </summary>
		static bool android;

		public static void Register(bool android_client) {
			android = android_client;
			EngineDriver.RegisterScene("Boot", Boot);
			EngineDriver.RegisterScene("GUI", Gui);
			EngineDriver.RegisterScene("ExitSplash", ExitSplash);
		}

		static void Boot() {
			Make("DeviceSelector").Add<DeviceSelector>();
			Make("MainCamera").Add<CameraAspect>();
		}

		static void ExitSplash() {
			Make("ExitSplash").Add<DelayedExit>();
		}

		static void Gui() {
			var effects = Make("EffectsManager");
			// Nine clips named effect_0 to effect_8, played through an AudioSource on the same
			// object.
			effects.Add<EffectsManager>(e => { e.source = effects.Add<AudioSource>(); e.audio_clips = Clips("effect_", 9); });

			var countdown = Make("Countdown");
			// "countdown" runs 3 seconds with CountdownAnimation (shake_speed 5), then "start"
			// runs CountdownStartMatch; "start" has length 0, so the animator stays there.
			countdown.Add<Animator>().controller = Controller(("countdown", 3, new StateMachineBehaviour[] { new CountdownAnimation { shake_speed = 5 } }), ("start", 0, new[] { new CountdownStartMatch() }));
			// MatchManager is made before the character loop, so the
			// GameObject.Find("MatchManager") inside Character can locate it.
			Make("MatchManager").Add<MatchManager>().countdown_object = EngineDriver.Prefab(countdown);

			var network_manager = Make("NetworkManager");
			var manager = network_manager.Add<CustomNetManager>();
			network_manager.Add<NetworkManagerHUD>();
			network_manager.Add<NetStatus>();
			// Passwords, flags and playerPrefab are all set on the manager before StartServer is
			// called further down.
			manager.pw_team_a = password_team_a;
			manager.pw_team_b = password_team_b;
			var player_canvas = EngineDriver.Prefab(Make("PlayerCanvas"));
			player_canvas.Add<Canvas>();
			player_canvas.Add<CanvasController>();
			// Each index gives a team and a slot. For i = 7: team "B", slot "_Player_03", spawn
			// "B_Player_03_Spawn" at (20, 4), flag spawn "Player_B_03_Flagspawn" at (12, 20), flag
			// prefab "Flag_B_03". Index 0 sits at (0, 0) and index 5 at (6, -2).
			var characters = new GameObject[10];
			for(int i = 0; i < 10; i++) {
				var team = i < 5 ? "A" : "B";
				var slot = "_Player_0" + (i % 5 + 1);
				// Team A's first spawn point is at the origin and team B's first below the music trigger.
				var spawn = Make(team + slot + "_Spawn", i == 0 ? 0 : i == 5 ? 6 : i < 5 ? -20 : 20, i == 0 ? 0 : i == 5 ? -2 : 2 * (i % 5));
				var flag_spawn = Make("Player_" + team + slot.Substring(7) + "_Flagspawn", (i < 5 ? -10 : 10) + i % 5, 20);
				var flag = EngineDriver.Prefab(Make("Flag_" + team + slot.Substring(7), tag: "Flag"));
				flag.Add<FlagDriver>();
				// The field name is built from the slot, for example "player_b_03_flag". If no
				// field has that name, GetField returns null and SetValue throws
				// NullReferenceException.
				typeof(CustomNetManager).GetField("player_" + team.ToLower() + slot.Substring(7) + "_flag").SetValue(manager, flag);
				// Team A characters get team 1 and team B team 2; all ten share the one player
				// canvas prefab.
				characters[i] = Character(team + slot, i < 5 ? 1 : 2, player_canvas);
			}

			// The client prefab becomes the manager's playerPrefab, carrying ClientSettings with
			// all ten character prefabs and ClientHandler with the canvases.
			var client = EngineDriver.Prefab(Make("Client"));
			client.Add<NetworkIdentity>();
			client.Add<ClientSettings>(cs => {
				cs.character_A_01_prefab = characters[0];
				cs.character_A_02_prefab = characters[1];
				cs.character_A_03_prefab = characters[2];
				cs.character_A_04_prefab = characters[3];
				cs.character_A_05_prefab = characters[4];
				cs.character_B_01_prefab = characters[5];
				cs.character_B_02_prefab = characters[6];
				cs.character_B_03_prefab = characters[7];
				cs.character_B_04_prefab = characters[8];
				cs.character_B_05_prefab = characters[9];
				// A phone build's client prefab carries the Android type.
				if(android)
					cs.type = ClientSettings.ClientType.Android;
			});
			client.Add<ClientHandler>(handler => {
				// CanvasPrefab returns the Canvas component, so the chooser's ChooseTeam is added
				// through its gameObject.
				handler.chooser_canvas = CanvasPrefab<CanvasConnection>("ChooserCanvas");
				handler.chooser_canvas.gameObject.Add<ChooseTeam>();
				handler.password_canvas = CanvasPrefab<EnterPasswordConnection>("PasswordCanvas");
				handler.gamemaster_canvas = CanvasPrefab<GamemasterCanvasConnection>("GamemasterCanvas");
			});
			manager.playerPrefab = client;
			manager.StartServer();

			var address = Make("AddressText");
			address.Add<Text>();
			var connecting = Make("Connecting");
			// "Connecting" starts inactive. ConnectButton receives it together with the address
			// text and the manager's object.
			connecting.SetActive(false);
			Make("ConnectButton").Add<ConnectButton>(button => { button.ip_text = address; button.network_manager = network_manager; button.connecting_object = connecting; });

			// Each spectator camera is tagged with its own name and starts disabled.
			foreach(var side in new[] { "LeftSpectatorCam", "RightSpectatorCam" })
				Make(side, tag: side).Add<Camera>().enabled = false;
			var main_camera = Make("MainCamera");
			main_camera.transform.position = new Vector3(0, 0, -10);
			main_camera.Add<Camera>();
			main_camera.Add<CameraController>();
			Arena(player_canvas);
		}

		// The arena along the row of team A's first spawn point (0, 0): a stone at (2, 0) with a bomb
		// below (1, 0), a spring at (3, 0) throwing to (3, 4), a teleporter from (4, 4) back down to
		// (4, 0), then the glass trap, the music trigger and the goal at (7, 0).
		static void Arena(GameObject player_canvas) {
			var impulse = Make("Impulse");
			// The impulse prefab's sprite plays "burst" for 0.5 seconds, then enters "end", which
			// runs DestroyImpulse.
			Make("ImpulseSprite", 0, 0, impulse).Add<Animator>().controller = Controller(("burst", 0.5f, new StateMachineBehaviour[0]), ("end", 0, new[] { new DestroyImpulse() }));
			EngineDriver.Prefab(impulse);
			GameObject Stone(string name, float x, float y) {
				var stone = Make(name, x, y, tag: "Block");
				stone.Box(1, false);
				var animator = stone.Add<Animator>();
				animator.controller = new AnimatorController();
				// The chained assignment makes "destroyed" both intact's next state and the
				// transition target. intact has length 0, so only the hp_percent transition leads
				// there.
				var destroyed = animator.controller.AddState("intact", new MonitorHp()).next = animator.controller.AddState("destroyed", new OnStoneDestroy(), new DestroyStone());
				animator.controller.states[0].AddTransition(destroyed, "hp_percent", AnimatorConditionMode.Less, 0.0001f);
				// Starting at 100 matters: an unset float reads 0, which is below 0.0001, so the
				// stone would switch to "destroyed" on its second animator step.
				animator.SetFloat("hp_percent", 100);
				stone.Add<BlockHitPoints>(b => { b.animator = animator; b.impulse = impulse; });
				return stone;
			}
			Stone("Stone", 2, 0);
			// FarStone at (9, 2) and SpecialBlock at (8, 2) sit off the main row.
			Stone("FarStone", 9, 2);
			var special = Make("SpecialBlock", 8, 2, tag: "SpecialBlock");
			special.Box(1, false);

			var glass = Make("GlassStone", 5, 1);
			// The kinematic glass sits at (5, 1), right above its trigger at (5, 0) on the row.
			glass.Add<Rigidbody2D>().isKinematic = true;
			var glass_detector = Make("GlasDetector", 5, 0);
			glass_detector.Box(1, true);
			glass_detector.Add<GlasDetector>().the_stone = glass;

			var music = Make("MusicManager", 6, 0);
			music.Box(1, true);
			music.Add<MusicManager>(m => { m.source = music.Add<AudioSource>(); m.audio_clips = Clips("track_", 2); });

			var goal = Make("Goal", 7, 0);
			goal.Box(1, true);
			goal.Add<Animator>();
			goal.Add<WinCondition>(w => {
				w.Team_A_Wins = EngineDriver.Prefab(Make("TeamAWins"));
				w.Team_A_Lost = EngineDriver.Prefab(Make("TeamALost"));
				w.Team_B_Wins = EngineDriver.Prefab(Make("TeamBWins"));
				w.Team_B_Lost = EngineDriver.Prefab(Make("TeamBLost"));
			});
			var circle = Make("CircleDestroy", 7, 2, tag: "BlockDestroy");
			// A small trigger of radius 0.1 two tiles above the goal; its CircleDestroy starts
			// disabled.
			circle.Add<CircleCollider2D>(c => { c.radius = 0.1f; c.isTrigger = true; });
			circle.Add<CircleDestroy>().enabled = false;

			// The landing pad carries a SpringController with no target; only the spring at (3, 0)
			// points to it.
			var landing_pad = Make("LandingPad", 3, 4);
			landing_pad.Box(1, true);
			landing_pad.Add<SpringController>();
			var spring = Make("Spring", 3, 0);
			spring.Box(1, true);
			spring.Add<Animator>();
			spring.Add<SpringController>().target_position = landing_pad;

			var explosion = EngineDriver.Prefab(Make("Explosion"));
			// One state running PlayExplosion and PlayExplosion2, entered on the animator's first
			// step.
			explosion.Add<Animator>().controller = Controller(("explode", 0, new StateMachineBehaviour[] { new PlayExplosion(), new PlayExplosion2() }));
			var bomb = Make("Bomb", 1, -1);
			bomb.Box(1, true);
			// The bomb at (1, -1) is given the two stones next to it, at (1, -2) and (2, -1), as
			// the objects to destroy.
			bomb.Add<BombController>(b => { b.explosion = explosion; b.to_destroy = new List<GameObject> { Stone("BombStone1", 1, -2), Stone("BombStone2", 2, -1) }; });

			var pad_a = Make("TeleporterA", 4, 4);
			var pad_b = Make("TeleporterB", 4, 0);
			foreach(var (pad, target) in new[] { (pad_a, pad_b), (pad_b, pad_a) }) {
				pad.Box(1, true);
				pad.Add<Animator>();
				// Only the pad at (4, 4) starts active, so the link runs from (4, 4) down to (4,
				// 0).
				pad.Add<TeleporterControl>(t => { t.target_teleporter = target; t.is_active = pad == pad_a; });
			}

			var flag = Make("Flag", -10, 10);
			// The flag raises for 1 second (FlagController, PlayFlagSound), then stays in
			// "pyramid"; the portrait's FlagWatcher watches this flag.
			flag.Add<Animator>().controller = Controller(("raise", 1, new StateMachineBehaviour[] { new FlagController(), new PlayFlagSound() }), ("pyramid", 0, new StateMachineBehaviour[] { new PyramidSoundManager(), new RandomTimer() }));
			var portrait = Make("Portrait", -12, 10);
			portrait.Add<Animator>().controller = Controller(("portrait", 0, new StateMachineBehaviour[] { new PortraitController(), new PortaitManager() }));
			portrait.Add<FlagWatcher>().flag_object = flag;

			var menu_canvas = Make("MenuCanvas");
			foreach(var menu in new[] { "MainMenu", "OptionsMenu" })
				Make(menu + "Button", 0, 0, Make(menu, 0, 0, menu_canvas));
			Make("MenuManager").Add<MenuManager>().the_canvas = menu_canvas;
			var fade = Make("FadeOverlay");
			fade.Add<SpriteRenderer>();
			fade.Add<FadeToTransparent>();
			// CanvasController1 gets the same player canvas prefab as every character.
			Make("ControllerCanvas").Add<CanvasController1>().PlayerCanvas = player_canvas;
			Make("LevelManager").Add<LevelManager>();
		}

		static Canvas CanvasPrefab<T>(string name) where T : Component {
			var canvas = EngineDriver.Prefab(Make(name));
			canvas.Add<T>();
			return canvas.Add<Canvas>();
		}

		static AudioClip[] Clips(string prefix, int count) {
			var clips = new AudioClip[count];
			for(int i = 0; i < count; i++)
				clips[i] = Asset<AudioClip>(prefix + i);
			return clips;
		}

		// An animator controller: each state goes to the next one after its length, when above 0.
		static AnimatorController Controller(params (string name, float length, StateMachineBehaviour[] behaviours)[] states) {
			var controller = new AnimatorController();
			AnimatorState last = null;
			// Controller(("a", 1, ...), ("b", 0, ...)) starts in "a", moves to "b" after 1 second,
			// and stays in "b" because its length is 0.
			foreach(var (name, length, behaviours) in states) {
				var state = controller.AddState(name, behaviours);
				state.length = length;
				if(last != null)
					last.next = state;
				last = state;
			}
			return controller;
		}

		// A character prefab: body, four side detectors under its collision root, highlight sprite.
		static GameObject Character(string name, int team, GameObject player_canvas) {
			var character = Make(name, tag: "Player");
			character.Add<NetworkIdentity>();
			character.Add<Rigidbody2D>();
			character.Box(0.9f, false);
			var animator = character.Add<Animator>();
			animator.controller = new AnimatorController();
			var idle = animator.controller.AddState("idle");
			// Each trigger leads from idle to its own state. Hit, Hit_Up and Hit_Down return to
			// idle after 0.3 seconds; Victory has length 0, so it stays.
			foreach(var trigger in new[] { "Hit", "Hit_Up", "Hit_Down", "Victory" }) {
				var state = animator.controller.AddState(trigger);
				idle.AddTransition(state, trigger, AnimatorConditionMode.If);
				state.length = trigger == "Victory" ? 0 : 0.3f;
				state.next = idle;
			}
			var root = Make("collision_root", 0, 0, character);
			// Same layout as a block's reach: a 0.5 trigger half a tile out on each side, under
			// collision_root.
			GameObject Side(string side, float x, float y) {
				var detector = Make("detector_" + side, x, y, root);
				detector.Box(0.5f, true);
				detector.Add<DirectionCheck>();
				return detector;
			}
			var highlight = Make("highlight", 0, 0, character);
			highlight.Add<SpriteRenderer>().enabled = false;
			// GameObject.Find runs when Character is called, which is during the loop in Gui.
			character.Add<CharacterMovement>(m => { m.PlayerCanvas = player_canvas; m.m_anim = animator; m.character_collision_root = root; m.match_manager = GameObject.Find("MatchManager"); });
			character.Add<CharacterCollision>(c => { c.detector_up = Side("up", 0, 0.5f); c.detector_down = Side("down", 0, -0.5f); c.detector_left = Side("left", -0.5f, 0); c.detector_right = Side("right", 0.5f, 0); });
			character.Add<CharacterActions>(a => { a.highlight_sprite = highlight; a.m_anim = animator; });
			character.Add<CharacterTeam>().team = team;
			return EngineDriver.Prefab(character);
		}
	}
}
