/*
 * Plays short runs through the real menus and checks how the hero moves against obstacles taken
 * from the game's own pools. StartRun enters story mode on Normal by tapping buttons and skips the
 * title sequence and any How To Play pages. Place adds an obstacle a number of world pixels ahead
 * of the hero's front. PressBefore steps frames until he is close enough and then presses a key,
 * and RunPast steps until he is past the obstacle or dead. Trophy counts are read before each
 * action, since other tests in the Game collection may already have raised them.
 */
using System;
using PixelEngine;
using Xunit;

namespace KungFuFight.Tests
{
	[Collection ("Game")]
	public class PlayTests
	{
		readonly GameDriver driver = GameDriver.Instance;

		KungFuGame Game { get { return driver.Game; } }
		Player Hero { get { return driver.Game.Player; } }

		/// <summary>Main menu → Play → Story Mode → Normal (→ New Game) → title sequence skipped → running.</summary>
		void StartRun ()
		{
			driver.ToMainMenu ();
			driver.TapButton ("Play");
			driver.WaitForState ("ModeMenu", 60);
			driver.TapButton ("Story Mode");
			driver.WaitForState ("DifficultyMenu", 60);
			driver.TapButton ("Normal");
			// A saved checkpoint makes Normal open the start point menu first, and New Game then
			// starts from the beginning.
			if (driver.Get (() => Game.CurrentGameStateName) == "StartPointSelectMenu")
				driver.TapButton ("New Game");
			driver.WaitForState ("TitleSequence", 60);
			// Forty frames into the title sequence, Cross skips it.
			driver.Frames (40);
			driver.Press (GameDriver.Cross);
			// A first game shows How To Play over the run: its pages close with Cross.
			for (int i = 0; i < 20 && driver.Get (() => Game.CurrentGameStateName != "InGame" || Game.Paused); i++)
				driver.Press (GameDriver.Cross, 10);
			Assert.True (driver.Get (() => Game.CurrentGameStateName == "InGame" && Hero.Enabled && Hero.DX > 0));
		}

		/// <summary>Puts a pooled obstacle on the course, gap pixels ahead of the hero's front.</summary>
		T Place<T> (PixObjectPool<T> pool, float gap) where T : PixObject, new()
		{
			// Only X is set, so the pooled object keeps its own Y. The gap is in world pixels,
			// with no PixelScale applied.
			return driver.Get (() => {
				T obj = pool.ObtainObject ();
				PixDrawable d = obj as PixDrawable;
				d.X = Hero.X + Hero.Width + gap;
				Game.AddObject (obj);
				return obj;
			});
		}

		/// <summary>Steps until the hero's front is within lead pixels of the obstacle, then presses the key.</summary>
		void PressBefore (PixDrawable obstacle, float lead, int key, bool hold = false)
		{
			// Waits up to 240 frames. The failure text carries room, hero, camera and obstacle
			// values.
			driver.Until (() => obstacle.X - (Hero.X + Hero.Width) <= lead, 240, "hero near obstacle" + driver.Get (() => $"room {Room.CurrentRoom.StartX} hero {Hero.X} cam {Game.CameraX} ob {obstacle.X} dx {Hero.DX} y {Hero.Y} dy {Hero.DY} g {Hero.Gravity} dead {Hero.Dead} en {Hero.Enabled} st {Game.CurrentGameStateName} p {Game.Paused}"));
			// With hold the key stays down until the caller sends KeyUp. Otherwise Press releases
			// it after one frame and steps no further.
			if (hold)
				driver.KeyDown (key);
			else
				driver.Press (key, 0);
		}

		void RunPast (PixDrawable obstacle)
		{
			// Also ends on death, so callers assert on Dead afterwards; the hero must be 8 pixels
			// past the right edge.
			driver.Until (() => Hero.Dead || Hero.X > obstacle.X + obstacle.Width + 8, 240, "hero past obstacle");
		}

		[Fact]
		public void HeroJumpsOntoAndOverACrate ()
		{
			StartRun ();
			UnbreakableCrate crate = Place (UnbreakableCrate.Pool, 300);
			// Up jumps. The loop records whether his feet were ever within a pixel of the crate
			// top while his front overlapped it.
			PressBefore (crate, 40, GameDriver.Up);
			bool above = false;
			for (int i = 0; i < 120 && driver.Get (() => !Hero.Dead && Hero.X < crate.X + crate.Width + 8); i++) {
				above |= driver.Get (() => Hero.Y + Hero.Height <= crate.Y + 1 && Hero.X + Hero.Width > crate.X);
				driver.Frames (1);
			}
			Assert.False (driver.Get (() => Hero.Dead), "the hero died at the crate");
			Assert.True (above, "the hero never was above the crate");
		}

		[Fact]
		public void HeroStillJumpsOnTheFrameAfterRunningOffATable ()
		{
			StartRun ();
			TableFoodNoChandalier table = Place (TableFoodNoChandalier.Pool, 300);
			PressBefore (table, 30, GameDriver.Up);
			// Standing on the table: no vertical speed and feet at its top.
			driver.Until (() => Hero.DY == 0 && Hero.Y + Hero.Height <= table.Y + 1, 60, "hero on the table");
			// The first frame falling off the table's end: his contact grace still lets him jump.
			driver.Until (() => Hero.DY > 0 && Hero.X > table.X + table.Width / 2, 60, "hero off the table");
			// Press still steps one frame with the key down, so a DY below zero afterwards means
			// the jump was taken.
			driver.Press (GameDriver.Up, 0);
			Assert.True (driver.Get (() => !Hero.Dead && Hero.DY < 0), "the hero could not jump just after leaving the table");
		}

		[Fact]
		public void HeroSlidesUnderWallSpikes ()
		{
			StartRun ();
			SpikesWall spikes = Place (SpikesWall.Pool, 250);
			// Down held from 60 pixels out is the slide, and it stays down until he is past or
			// dead.
			PressBefore (spikes, 60, GameDriver.Down, true);
			RunPast (spikes);
			driver.KeyUp (GameDriver.Down);
			Assert.False (driver.Get (() => Hero.Dead), "the hero died under the wall spikes");
		}

		[Fact]
		public void AttackBreaksACrateWithoutStoppingTheHero ()
		{
			StartRun ();
			// Baseline count, since earlier tests may have broken crates.
			int broken = driver.Get (() => Game.Trophies ["BadHouseguest"].NumberAcheived);
			BreakableCrate crate = Place (BreakableCrate.Pool, 300);
			PressBefore (crate, 20, GameDriver.Square);
			RunPast (crate);
			Assert.False (driver.Get (() => Hero.Dead), "the hero died at the crate");
			Assert.Equal (broken + 1, driver.Get (() => Game.Trophies ["BadHouseguest"].NumberAcheived));
		}

		[Fact]
		public void FloorSpikesKillAndTryAgainRestartsTheRun ()
		{
			StartRun ();
			int deaths = driver.Get (() => Hero.NumDeaths);
			SpikesFloor spikes = Place (SpikesFloor.Pool, 200);
			RunPast (spikes);
			// He is dead, with one more death and no horizontal speed.
			Assert.True (driver.Get (() => Hero.Dead && Hero.NumDeaths == deaths + 1 && Hero.DX == 0));
			float deathX = driver.Get (() => Hero.X);

			// The reset panel: Cross is Try Again (no checkpoint yet in this run).
			driver.Frames (100);
			driver.Press (GameDriver.Cross, 10);
			Assert.True (driver.Get (() => Game.CurrentGameStateName == "InGame" && !Hero.Dead && Hero.DX > 0));
			// A restart puts him more than 100 pixels behind where he died.
			Assert.True (driver.Get (() => Hero.X < deathX - 100), "the run did not restart from the start");
		}

		[Fact]
		public void ARaisedCreditLineStopsTheHeroInTheCredits ()
		{
			driver.ToMainMenu ();
			driver.TapButton ("Credits");
			driver.WaitForState ("Credits", 60);
			// Setup: a credit line ahead of the hero, at the raised height CreditDisplay gives it.
			CreditText line = Place (CreditText.Pool, 100);
			driver.Run (() => { line.Text = "Alex Rivera"; line.Y = KungFuGame.FloorOffset - line.Height - PixGame.PixelScale * 7; });
			RunPast (line);
			Assert.True (driver.Get (() => Hero.Dead), "the hero ran through the credit line");
			// A death in the credits starts them again.
			driver.Until (() => !Hero.Dead, 120, "credits restarted");
		}

		[Fact]
		public void HeroSwingsOnAChandelierFromATableAndIsFlungOn ()
		{
			StartRun ();
			int swings = driver.Get (() => Game.Trophies ["ApeMan"].NumberAcheived);
			TableFoodNoChandalier table = Place (TableFoodNoChandalier.Pool, 300);
			// The chandelier sits 10 art pixels beyond the table's far end. Both gaps use the same
			// hero position, since no frame runs between the two Place calls.
			Place (Chandalier.Pool, 300 + table.Width + PixGame.PixelScale * 10);
			PressBefore (table, 30, GameDriver.Up);
			// Only from the table top does a jump reach the chandelier.
			driver.Until (() => Hero.DY == 0 && Hero.Y + Hero.Height <= table.Y + 1, 60, "hero on the table");
			driver.Press (GameDriver.Up, 0);
			// Zero gravity means he holds the chandelier; ApeMan counts the catch.
			driver.Until (() => Hero.Dead || Hero.Gravity == 0, 60, "hero holding the chandelier");
			Assert.Equal (swings + 1, driver.Get (() => Game.Trophies ["ApeMan"].NumberAcheived));
			driver.Until (() => Hero.Gravity > 0, 120, "hero letting go");
			// After letting go he moves faster than RunSpeed and upward.
			Assert.True (driver.Get (() => !Hero.Dead && Hero.DX > Player.RunSpeed && Hero.DY < 0), "the hero was not flung on");
		}

		[Fact]
		public void HeroClimbsTheCrateRoomCeilingHandOverHandAndDrops ()
		{
			driver.ToMainMenu ();
			// The paid state opens Infinite Fortress. The finally block sets it back and refreshes
			// the main menu so later tests see trial mode again.
			driver.Run (() => { Store.TrialStore.SetPaidByTest (); Game.SaveData.ShowHowTo = false; });
			try {
				driver.TapButton ("Play");
				driver.WaitForState ("ModeMenu", 60);
				driver.TapButton ("Infinite Fortress");
				driver.WaitForState ("DifficultyMenu", 60);
				driver.TapButton ("Normal");
				// 85 frames, then up to 300 more for the run to start unpaused.
				driver.Frames (85);
				driver.Until (() => Game.CurrentGameStateName == "InGame" && Hero.Enabled && !Game.Paused, 300, "run");
				// Setup: on to the first latticed crate room (Enabled off so nothing on the way kills him),
				// then back before its start, with two steps of crates up to the ceiling.
				driver.Run (() => Hero.Enabled = false);
				// Up to 300 steps of 700 pixels each, until the current room is a CrateRoom.
				for (int i = 0; i < 300 && !driver.Get (() => Room.CurrentRoom is CrateRoom); i++) {
					driver.Run (() => Hero.X += 700);
					driver.Frames (1);
				}
				driver.Run (() => { Hero.X = Room.CurrentRoom.StartX - 100; Hero.Enabled = true; });
				driver.Frames (1);
				// Three single crates 48 pixels apart from 90 (90, 138, 186) and three double
				// stacks from 250 (250, 298, 346) make the two steps.
				UnbreakableCrate low = Place (UnbreakableCrate.Pool, 90);
				UnbreakableCrates2 high = Place (UnbreakableCrates2.Pool, 250);
				for (int i = 1; i < 3; i++) {
					Place (UnbreakableCrate.Pool, 90 + 48 * i);
					Place (UnbreakableCrates2.Pool, 250 + 48 * i);
				}
				// Jumps onto the low crate from 36 pixels out, then onto the stack from 64.
				PressBefore (low, 36, GameDriver.Up);
				driver.Until (() => Hero.Dead || Hero.DY == 0 && Hero.Y + Hero.Height <= low.Y + 1, 60, "hero on the crate");
				PressBefore (high, 64, GameDriver.Up);
				driver.Until (() => Hero.Dead || Hero.DY == 0 && Hero.Y + Hero.Height <= high.Y + 1, 60, "hero on the stack");
				// Twenty frames after a jump from the stack he must be on the ceiling: no gravity,
				// Y at CeilingOffset, still moving right.
				driver.Press (GameDriver.Up, 20);
				Assert.True (driver.Get (() => !Hero.Dead && Hero.Gravity == 0 && Hero.Y == Room.CurrentRoom.CeilingOffset && Hero.DX > 0), "the hero is not travelling along the ceiling");
				// Down lets go, so within two frames gravity is back and he is falling.
				driver.Press (GameDriver.Down, 2);
				Assert.True (driver.Get (() => Hero.Gravity > 0 && Hero.DY > 0), "Drop did not let go of the ceiling");
			} finally {
				driver.Run (() => { Store.TrialStore.SetUnpaidByTest (); Game.MainMenu.UpdateTrialSensitiveUI (); });
				driver.ToMainMenu ();
			}
		}
	}
}
