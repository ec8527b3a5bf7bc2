using UnityEngine;
using UnityEngine.Networking;
using static Host.Build;

namespace Host {
	// 002_part's scenes: the first scene "Boot", "GUI" with the lobby and the arena, and "ExitSplash".
	public static class Scene002 {
		static bool android;

		public static void Register(bool android_client) {
			android = android_client;
			EngineDriver.RegisterScene("Boot", Boot);
			EngineDriver.RegisterScene("ExitSplash", ExitSplash);
		}

		static void Boot() {
			Make("DeviceSelector").Add<DeviceSelector>();
			Make("MainCamera").Add<CameraAspect>();
		}

		static void ExitSplash() {
			Make("ExitSplash").Add<DelayedExit>();
		}
	}
}
