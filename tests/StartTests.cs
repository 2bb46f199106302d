using System.Linq;
using Xunit;

namespace KungFuFight.Tests
{
	[Collection ("Game")]
	public class StartTests
	{
		readonly GameDriver driver = GameDriver.Instance;

		[Fact]
		public void StartRunsSplashIntroAndLoadingIntoTheMainMenu ()
		{
			driver.ToMainMenu ();

			// The first states the program went through, whichever test came first. PressStart and
			// Loading last one update each, so a frame may pass them unseen; the save read by Loading
			// shows that it ran.
			string[] start = driver.StatesSeen.Where (s => s != "PressStart" && s != "Loading").Take (3).ToArray ();
			Assert.Equal (new[] { "BrarafenLogo", "KungFuLogo", "MainMenu" }, start);
			Assert.True (driver.Get (() => driver.Game.MainMenu.Visible && driver.Game.SaveData != null));
		}
	}
}
