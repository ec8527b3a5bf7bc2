using System;
using System.IO;
using Host;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests {
	// Starts a part through the host and feeds it host commands, keeping what it printed.
	static class Game {
		public static string Start(string part, bool android = false) {
			return Capture(() => HostCommands.Start(part, android));
		}

		public static string Run(params string[] lines) {
			return Capture(() => Array.ForEach(lines, HostCommands.Run));
		}

		public static T Get<T>(string name) where T : Component {
			return EngineDriver.Named(name).GetComponent<T>();
		}

		public static string Capture(Action action) {
			var output = Console.Out;
			var writer = new StringWriter();
			Console.SetOut(writer);
			try {
				action();
			} finally {
				Console.SetOut(output);
			}
			Assert.Empty(EngineDriver.errors);
			return writer.ToString();
		}
	}
}
