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

			// The first states the program went through, whichever test came first.
			string[] start = driver.StatesSeen.Take (5).ToArray ();
			Assert.Equal (new[] { "BrarafenLogo", "KungFuLogo", "PressStart", "Loading", "MainMenu" }, start);
			Assert.True (driver.Get (() => driver.Game.MainMenu.Visible && driver.Game.SaveData != null));
		}
	}
}
