using System.Collections.Generic;
using PixelEngine;
using Xunit;

namespace KungFuFight.Tests
{
	[Collection ("Game")]
	public class CourseTests
	{
		readonly GameDriver driver = GameDriver.Instance;
		KungFuGame Game { get { return driver.Game; } }
		static int Block { get { return 96 * PixGame.PixelScale; } }

		/// <summary>
		/// Main menu → Play → Story Mode → Normal, with the saved checkpoint (0: none) and the midpoint
		/// as given; a saved start is taken with Continue Game.
		/// </summary>
		void StartStory (System.Func<float> savedAt, bool midPoint = false)
		{
			driver.ToMainMenu ();
			float saved = 0;
			driver.Run (() => {
				Game.SetDifficultyMode (EDifficultyMode.Normal);	// the course exists from here on
				saved = savedAt ();
				Game.SaveData.ShowHowTo = false;
				Game.SaveData.CheckPointPosition [0] = saved / PixGame.PixelScale;
				Game.SaveData.MidPointEnabled [0] = midPoint;
			});
			ChooseMode (Story);
			if (saved > 0 || midPoint) {
				driver.WaitForState ("StartPointSelectMenu", 30);
				driver.TapButton ("Continue Game");
				driver.Frames (85);	// the run restarts after a 1.3 s fade
				driver.Until (() => Game.CurrentGameStateName == "InGame" && Game.Player.Enabled && !Game.Paused, 200, "run started");
			}
		}

		// Play, the mode, then Normal, each tapped (menus keep their last selection).
		const string Story = "Story Mode", Infinite = "Infinite Fortress";
		void ChooseMode (string mode)
		{
			driver.TapButton ("Play");
			driver.WaitForState ("ModeMenu", 60);
			driver.TapButton (mode);
			driver.WaitForState ("DifficultyMenu", 60);
			driver.TapButton ("Normal");
		}

		void SetPaid (bool paid)
		{
			if (paid)
				driver.Run (() => Store.TrialStore.SetPaidByTest ());
			else
				driver.Run (() => {
					Store.TrialStore.SetUnpaidByTest ();
					Game.MainMenu.UpdateTrialSensitiveUI ();
				});
		}

		[Fact]
		public void NewGameRunsTheTitleSequenceIntoPlay ()
		{
			StartStory (() => 0);
			driver.WaitForState ("TitleSequence", 10);
			Assert.True (driver.Get (() => !Game.Player.Enabled && OldMan.Instance.Scene != null && Room.CurrentRoom.StartX == 0));
			float startX = driver.Get (() => Game.Player.X);

			driver.WaitForState ("InGame", 1000);
			Assert.True (driver.Get (() => Game.Player.Enabled && Game.Player.DX > 0 && Game.Player.X > startX && Game.InputButtonStack.Visible));
			driver.ToMainMenu ();
		}

		[Fact]
		public void PassingACheckpointKeepsItForRetryAndContinue ()
		{
			StartStory (() => Room.LastTrialCheckpoint - Block / 2);
			float checkpoint = Room.LastTrialCheckpoint;
			driver.Until (() => Game.Player.X > checkpoint + 20, 60, "checkpoint passed");
			Assert.True (driver.Get (() => Game.CheckPointPosition == checkpoint && Game.SaveData.CheckPointPosition [0] * PixGame.PixelScale == checkpoint));

			// Death: the reset panel, Retry From Checkpoint.
			driver.Run (() => Game.Player.Die ());
			driver.Until (() => Game.Paused, 120, "reset panel");
			driver.Press (GameDriver.Cross, 2);
			Assert.True (driver.Get (() => !Game.Player.Dead && Game.Player.X >= checkpoint && Game.Player.X < checkpoint + 400));

			// After a restart the save is read again and Continue Game starts there.
			driver.ToMainMenu ();
			driver.Run (() => { Game.SaveData.CheckPointPosition [0] = 0; Game.ReadSaveData (); });
			ChooseMode (Story);
			driver.WaitForState ("StartPointSelectMenu", 30);
			driver.Press (GameDriver.Cross, 80);
			driver.Until (() => Game.Player.Enabled && !Game.Paused, 20, "continued");
			Assert.InRange (driver.Get (() => Game.Player.X), checkpoint, checkpoint + 400);
			driver.ToMainMenu ();
		}

		[Fact]
		public void PortcullisInTrialSavesTheMidpointThenOffersThePurchase ()
		{
			driver.ToMainMenu ();
			SetPaid (false);
			StartStory (() => Room.LastTrialCheckpoint);
			// Setup: two blocks before the gate, in the room where the Warlord flees.
			driver.Run (() => Game.Player.X = Room.MidPointPosition - 3 * Block);
			driver.Until (() => Game.NumPopups > 0, 600, "portcullis popup");
			Assert.True (driver.Get (() => Game.Player.DX == 0 && !Game.Player.Enabled && Game.Rain.Running));
			for (int i = 0; i < 8 && driver.Get (() => Game.CurrentGameStateName) != "PurchaseUpsell"; i++)
				driver.Press (GameDriver.Cross, 10);	// the story pages
			for (int i = 0; i < 120 && driver.Get (() => Game.CurrentGameStateName) != "PurchaseUpsell"; i++)
				driver.Press (GameDriver.Square, 1);	// mashing raises the gate
			driver.WaitForState ("PurchaseUpsell", 200);
			Assert.True (driver.Get (() => Game.Trophies ["NoCigar"].Awarded && Game.SaveData.MidPointEnabled [0]
				&& Game.SaveData.CheckPointPosition [0] * PixGame.PixelScale == Room.MidPointPosition && Game.Player.X > Portcullis.Instance.X));

			driver.Press (GameDriver.Triangle, 5);	// "Fight on!": the store refuses
			Assert.True (driver.Get (() => Game.CurrentGameStateName == "PurchaseUpsell" && Game.IsTrialMode));
			driver.Press (GameDriver.Circle, 5);	// "Give up", then "Yes, please"
			driver.Press (GameDriver.Cross, 5);
			driver.WaitForState ("MainMenu", 30);
			Assert.Equal (0, driver.Get (() => Game.NumPopups));
		}

		[Fact]
		public void EndingWhenPaidWinsAtTheOakTreeThenRollsTheCredits ()
		{
			driver.ToMainMenu ();
			SetPaid (true);
			try {
				StartStory (() => Room.MidPointPosition);
				// Setup: into the final room, 500 screens long.
				driver.Run (() => Game.Player.X = Room.MidPointPosition * 2.5f);
				driver.Until (() => Room.CurrentRoom is EndGameRoom && Game.HealthBar.Visible && Villain.Instance.Scene != null, 30, "chase");
				Assert.Equal (6, driver.Get (() => Game.HealthBar.NumHealth));
				// Setup: the fifth batted barrel leaves him one health and makes him charge.
				driver.Run (() => { Game.HealthBar.NumHealth = 1; Villain.Instance.Charge (); });
				driver.Until (() => Villain.Instance.X - Game.Player.X < 120, 300, "charge");
				for (int i = 0; i < 30 && !driver.Get (() => Villain.Instance.Dead); i++)
					driver.Press (GameDriver.Square, 0);
				driver.Until (() => Villain.Instance.Dead, 300, "fall at the oak tree");
				Assert.True (driver.Get (() => Game.Trophies ["NormalComplete"].Awarded && !Game.HealthBar.Visible));
				driver.WaitForState ("Credits", 400);

				// Credits: just watching hides the hero; Back leaves.
				driver.Press (GameDriver.Triangle, 5);
				Assert.True (driver.Get (() => !Game.Player.Visible && Game.Trophies ["CreditWatcher"].Unlocked));
				driver.Press (GameDriver.Circle, 5);
				driver.WaitForState ("MainMenu", 30);
			} finally {
				SetPaid (false);
			}
		}

		[Fact]
		public void InfiniteFortressAddsSegmentsAndSendsTheDistanceOnDeath ()
		{
			driver.ToMainMenu ();
			SetPaid (true);
			try {
				driver.Run (() => Game.SaveData.ShowHowTo = false);
				ChooseMode (Infinite);
				driver.Frames (85);
				driver.Until (() => Game.CurrentGameStateName == "InGame" && Game.Player.Enabled && !Game.Paused, 200, "run");
				Assert.True (Room.IsInfinite);
				// Setup: far ahead; segments were added up to there, the ones behind dropped.
				driver.Run (() => Game.Player.X = 60000);
				driver.Frames (2);
				Assert.True (driver.Get (() => Room.CurrentRoom.StartX <= Game.Player.X && Game.Player.X < Room.CurrentRoom.StartX + Room.CurrentRoom.Width));
				driver.Run (() => { if (!Game.Player.Dead) Game.Player.Die (); });
				driver.Until (() => Game.Paused, 120, "reset panel");
				string expected = driver.Get (() => ((int)(Game.CameraX / (PixGame.PixelScale * 10))).ToString ());
				List<LeaderboardScore> scores = null;
				AppStore.LeaderboardInterface.GetScores ("InfiniteFortressNormal", true, s => scores = s);
				Assert.Equal (expected, scores [0].Score);
				driver.Press (GameDriver.Cross, 5);	// Try Again closes the panel
				driver.ToMainMenu ();
			} finally {
				SetPaid (false);
			}
		}

		[Fact]
		public void RoomsFollowOneAnotherAndTheCurrentRoomFollowsThePlayer ()
		{
			driver.ToMainMenu ();
			SetPaid (false);
			StartStory (() => Room.LastTrialCheckpoint);
			Room fight = driver.Get (() => Room.CurrentRoom);
			Assert.Equal (Room.LastTrialCheckpoint - Block / 2, fight.StartX);	// a checkpoint lies half a block in

			driver.Run (() => Game.Player.X = fight.StartX + fight.Width + 10);
			driver.Frames (2);
			Room flee = driver.Get (() => Room.CurrentRoom);
			Assert.NotSame (fight, flee);
			Assert.Equal (fight.StartX + fight.Width, flee.StartX);
			// Its start action put the gate up ahead, a block before the midpoint.
			Assert.Equal (Room.MidPointPosition - Block, driver.Get (() => Portcullis.Instance.X));
			driver.ToMainMenu ();
		}

		[Fact]
		public void StartPointsClampToTheTrialCheckpointAndTheMidpointUnlockedPerDifficulty ()
		{
			driver.ToMainMenu ();
			SetPaid (false);
			// Trial: a saved start beyond the last trial checkpoint is clamped to it, and saved so.
			StartStory (() => Room.MidPointPosition);
			Assert.InRange (driver.Get (() => Game.Player.X), Room.LastTrialCheckpoint, Room.LastTrialCheckpoint + 400);
			Assert.Equal (Room.LastTrialCheckpoint, driver.Get (() => Game.SaveData.CheckPointPosition [0] * PixGame.PixelScale));

			// The midpoint reached on Hard unlocks Hard and Normal, not Brutal.
			driver.ToMainMenu ();
			driver.Run (() => {
				Game.SetDifficultyMode (EDifficultyMode.Hard);
				for (int i = 0; i < 3; i++)
					Game.SaveData.MidPointEnabled [i] = false;
				Game.EnableMidPoint ();
				Game.SetDifficultyMode (EDifficultyMode.Normal);
			});
			Assert.Equal (new[] { true, true, false }, driver.Get (() => new[] { Game.SaveData.MidPointEnabled [0], Game.SaveData.MidPointEnabled [1], Game.SaveData.MidPointEnabled [2] }));

			// Bought: an unlocked midpoint with no saved checkpoint starts there.
			SetPaid (true);
			try {
				StartStory (() => 0, true);
				Assert.InRange (driver.Get (() => Game.Player.X), Room.MidPointPosition, Room.MidPointPosition + 400);
				driver.ToMainMenu ();
			} finally {
				SetPaid (false);
			}
		}
	}
}
