/*
 * Drives the game host from tests and returns what it printed. Start boots a part and Run passes
 * each command line to the host, both through Capture. Capture sends Console output to a string
 * and then asserts that the engine logged no errors. The join helpers build on Run: they type an
 * address, press connect and pick a role, with a frame after each step so the next canvas exists
 * before it is named. Tests share engine and console state, so parallel test runs are turned off.
 */
using System;
using System.IO;
using System.Linq;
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
			// Lines run in order, each to completion, so "frames N" entries advance the scene
			// between the commands around them.
			return Capture(() => Array.ForEach(lines, HostCommands.Run));
		}

		// 002_part: a client joins from the address, as a team player or as the gamemaster.
		public static CustomNetManager Manager { get { return Get<CustomNetManager>("NetworkManager"); } }

		public static string Join(string address) {
			return Run("text AddressText " + address, "send ConnectButton ConnectToServer", "frames 1");
		}

		public static void Player(string address, string password) {
			Join(address);
			// The frame after each send lets the next canvas (password after chooser) be spawned
			// before it is addressed by name.
			Run("send ChooserCanvas(Clone) set_client_to_player", "frames 1", "send PasswordCanvas(Clone) set_password " + password, "frames 1");
		}

		public static void Gamemaster(string command) {
			Join("127.0.0.1");
			Run("send ChooserCanvas(Clone) set_client_to_gamemaster", "frames 1", "send GamemasterCanvas(Clone) " + command);
		}

		public static T Get<T>(string name) where T : Component {
			return EngineDriver.Named(name).GetComponent<T>();
		}

		public static Vector3 Position(string name) {
			return EngineDriver.Named(name).transform.position;
		}

		public static int Count(string name) {
			return EngineDriver.objects.Count(go => go.name == name);
		}

		public static string Capture(Action action) {
			var output = Console.Out;
			var writer = new StringWriter();
			Console.SetOut(writer);
			try {
				action();
			} finally {
				// Restoring in finally puts Console back even when a command throws, so later
				// tests still print normally.
				Console.SetOut(output);
			}
			// This check runs only after a normal return; an exception from the action skips it
			// and propagates.
			Assert.Empty(EngineDriver.errors);
			return writer.ToString();
		}
	}
}
