using System;
using UnityEngine;

namespace Host {
	// The start: builds a part's scene, then reads host events from standard input until its end or
	// Application.Quit.
	public static class Program {
		public static int Main(string[] args) {
			if(args.Length == 0 || (args[0] != "001" && args[0] != "002")) {
				Console.Error.WriteLine("usage: host 001 | 002 [android]");
				return 2;
			}
			HostCommands.Start(args[0], args.Length > 1 && args[1] == "android");
			string line;
			while(!EngineDriver.quit && (line = Console.ReadLine()) != null) {
				try {
					HostCommands.Run(line);
				} catch(Exception e) when(e is FormatException || e is ArgumentException || e is IndexOutOfRangeException || e is System.Reflection.TargetParameterCountException) {
					Console.WriteLine("cannot read: " + line);
				}
			}
			return 0;
		}
	}
}
