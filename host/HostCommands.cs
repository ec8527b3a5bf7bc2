/*
 * Turns text lines into actions on EngineDriver. Start clears the driver, registers the builders
 * of one part's scenes, loads that part's first level and runs one frame. Run then splits each
 * line into words and picks the action from the first word. Number and enum parsing throws on bad
 * words, and Program catches those exceptions and prints "cannot read". Send and Show reach an
 * object's components through reflection: Send calls a named method and Show prints the public
 * fields.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

namespace Host {
	// The host's commands: frames, keys, clicks, typed text, UI events, and what the scene shows.
	public static class HostCommands {
		/// <summary>
		/// Any part other than "001" builds part 002's scenes; only part 002 uses the android flag.
		/// </summary>
		public static void Start(string part, bool android) {
			EngineDriver.Reset();
			if(part == "001") {
				Scene001.Register();
				EngineDriver.LoadLevel("NewAssets");
			} else {
				Scene002.Register(android);
				EngineDriver.LoadLevel("Boot");
			}
			// One frame runs before the first command line is read.
			EngineDriver.Frame();
		}

		public static void Run(string line) {
			// RemoveEmptyEntries means repeated spaces make no empty words, so "key   UpArrow 10"
			// gives three words; a line whose first word starts with "#" is skipped.
			var words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if(words.Length == 0 || words[0].StartsWith("#"))
				return;
			var rest = words.Length > 2 ? string.Join(" ", words.Skip(2)) : "";
			switch(words[0]) {
				case "frames":
					EngineDriver.Frames(int.Parse(words[1]));
					break;
				case "key":
					// The key is held for the given number of frames and then released, so "key
					// UpArrow 10" holds the up arrow for ten frames; an unknown key name throws
					// ArgumentException.
					var key = Enum.Parse<KeyCode>(words[1]);
					EngineDriver.HoldKey(key);
					EngineDriver.Frames(int.Parse(words[2]));
					EngineDriver.ReleaseKey(key);
					break;
				case "click":
					// Exactly two words after "click", the first a float in invariant culture,
					// make a point ("click 100 200" gives (100, 200)); anything else is a caption
					// ("click Join Team A"). A numeric first word followed by a non-number makes
					// float.Parse throw FormatException.
					if(words.Length == 3 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out var x))
						EngineDriver.click_point = new Vector2(x, float.Parse(words[2], CultureInfo.InvariantCulture));
					else
						EngineDriver.click_label = string.Join(" ", words.Skip(1));
					EngineDriver.Frame();
					if(EngineDriver.click_taken == false)
						Console.WriteLine("(no button took the click)");
					break;
				case "text":
					// Only active objects count, and with several of the same name the last one in
					// EngineDriver.objects wins.
					var text_object = EngineDriver.objects.LastOrDefault(go => go.name == words[1] && go.activeInHierarchy);
					if(text_object == null)
						Console.WriteLine("text: no such object");
					else
						text_object.GetComponent<Text>().text = rest;
					break;
				case "send":
					// The fourth word on forms the argument; with only three words it is null,
					// which suits a method without parameters.
					Send(EngineDriver.Named(words[1]), words[2], words.Length > 3 ? string.Join(" ", words.Skip(3)) : null);
					break;
				case "screen":
					Console.WriteLine("screen: " + Screen.width + " x " + Screen.height + ", " + Screen.orientation);
					EngineDriver.drawn.ForEach(drawn => Console.WriteLine("screen: " + drawn));
					break;
				case "show":
					Show(EngineDriver.Named(words[1]));
					break;
				default:
					Console.WriteLine("unknown command: " + line);
					break;
			}
		}

		// A UI event: calls the method on the object's behaviours, with true/false, a number or a string.
		static void Send(GameObject target, string method, string arg) {
			if(target == null) {
				Console.WriteLine("send: no such object");
				return;
			}
			foreach(var component in target.GetComponents<Component>()) {
				// Matching is by name only and includes non-public methods; every component that
				// has the method gets called, one after another.
				var info = component.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				if(info == null)
					continue;
				var parameters = info.GetParameters();
				// Only the first parameter gets a value: Convert.ChangeType turns "true" into a
				// bool and "3" into an int, and a string parameter keeps the text. A method with
				// more parameters throws TargetParameterCountException, which Program catches.
				var args = parameters.Length == 0 ? new object[0] : new[] { Convert.ChangeType(arg, parameters[0].ParameterType, CultureInfo.InvariantCulture) };
				try {
					info.Invoke(component, args);
				} catch(TargetInvocationException e) {
					// Reflection wraps whatever the method throws; printing InnerException shows
					// the real exception, and the loop goes on to the next component.
					Console.WriteLine("Exception in " + component.GetType().Name + "." + method + ": " + e.InnerException);
				}
			}
		}

		static void Show(GameObject target) {
			if(target == null) {
				Console.WriteLine("show: no such object");
				return;
			}
			Console.WriteLine("show " + target.name + ": position " + target.transform.position + ", scale " + target.transform.localScale + ", active " + target.activeInHierarchy + (target.destroyed ? ", destroyed" : ""));
			// Transform is left out because its position and scale are already on the line above.
			foreach(var component in target.GetComponents<Component>().Where(c => !(c is Transform))) {
				var fields = component.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public).Select(f => f.Name + "=" + Format(f.GetValue(component)));
				var extra = component is Renderer renderer ? new[] { "color=" + renderer.material.color }
					: component is Animator animator ? new[] { "state=" + animator.current_state, animator.Parameters() }
					: component is ParticleSystem particles ? new[] { "isPlaying=" + particles.isPlaying } : new string[0];
				Console.WriteLine("  " + component.GetType().Name + ": " + string.Join(", ", fields.Concat(extra)));
			}
		}

		static string Format(object value) {
			// The Unity bool test makes a destroyed object print as "null", as a null reference
			// does.
			if(value is UnityEngine.Object the_object)
				return the_object ? the_object.name : "null";
			if(value is IList list && !(value is string))
				return "[" + string.Join(", ", list.Cast<object>().Select(Format)) + "]";
			return value == null ? "null" : value.ToString();
		}
	}
}
