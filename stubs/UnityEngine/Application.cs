// Stand-in for the Unity engine: the application, the screen, the phone, keys and the IMGUI calls.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public static class Application {
		public static string loadedLevelName { get; internal set; }

		// The level is loaded at the end of the frame: the scene ends and its builder runs.
		public static void LoadLevel(string name) {
			Debug.Log("Loading level " + name);
			EngineDriver.pending_level = name;
		}

		// Ends the host's loop, never the process.
		public static void Quit() {
			Debug.Log("Application.Quit");
			EngineDriver.quit = true;
		}
	}

	public enum ScreenOrientation { Portrait = 1, LandscapeLeft = 3 }

	public static class Screen {
		public static int width { get { return 1280; } }
		public static int height { get { return 720; } }
		public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Portrait;
	}

	public static class Handheld {
		public static void Vibrate() { Debug.Log("Handheld.Vibrate"); }
	}

	public enum KeyCode { UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276 }

	public static class Input {
		public static bool GetKey(KeyCode key) { return EngineDriver.held_keys.Contains(key); }
	}

	// A click queued by the driver is taken by the first button drawn whose caption matches or whose
	// rect holds the clicked point.
	public static class GUI {
		public static bool Button(Rect position, string text) { return GUILayout.Draw("button", text, position); }
		public static bool Button(Rect position, Texture2D image) { return GUILayout.Draw("button", image ? image.name : "", position); }
		public static bool RepeatButton(Rect position, Texture2D image) { return GUILayout.Draw("repeat button", image ? image.name : "", position); }
	}

	public static class GUILayout {
		static List<string> row;

		internal static bool Draw(string kind, string text, Rect? position) {
			var item = kind + " \"" + text + "\"" + (position.HasValue ? " " + position.Value : "");
			if(row != null)
				row.Add(item);
			else
				EngineDriver.drawn.Add(item);
			if(kind == "label")
				return false;
			var clicked = EngineDriver.click_label != null ? EngineDriver.click_label == text : EngineDriver.click_point.HasValue && position.HasValue && position.Value.Contains(EngineDriver.click_point.Value);
			if(clicked) {
				EngineDriver.click_label = null;
				EngineDriver.click_point = null;
			}
			return clicked;
		}

		public static bool Button(string text) { return Draw("button", text, null); }
		public static void Label(string text) { Draw("label", text, null); }
		public static void Space(float pixels) { }
		public static void FlexibleSpace() { }
		public static void BeginHorizontal() { row = new List<string>(); }

		public static void EndHorizontal() {
			EngineDriver.drawn.Add(string.Join(" | ", row));
			row = null;
		}
	}
}

namespace UnityEngine.UI {
	public class Text : Behaviour {
		public string text = "";
	}
}
