using UnityEngine;
using Xunit;
using static Tests.Game;

namespace Tests {
	public class Part001Tests {
		[Fact]
		public void A1_server_starts_and_registers_with_the_master_server() {
			Start("001");
			var output = Run("click Server", "click Client", "frames 1", "screen");
			Assert.Contains("Start Server", output);
			Assert.Contains("Server initialized.", output);
			Assert.Contains("screen: label \"Capture the Pyramid 0 / 32\" | label \"[127.0.0.1:25000 ]\" | label \"\" | button \"Connect\"", output);
		}
	}
}
