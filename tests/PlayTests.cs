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
			if (driver.Get (() => Game.CurrentGameStateName) == "StartPointSelectMenu")
				driver.TapButton ("New Game");
			driver.WaitForState ("TitleSequence", 60);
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
			driver.Until (() => obstacle.X - (Hero.X + Hero.Width) <= lead, 240, "hero near obstacle");
			if (hold)
				driver.KeyDown (key);
			else
				driver.Press (key, 0);
		}

		void RunPast (PixDrawable obstacle)
		{
			driver.Until (() => Hero.Dead || Hero.X > obstacle.X + obstacle.Width + 8, 240, "hero past obstacle");
		}

		[Fact]
		public void HeroJumpsOntoAndOverACrate ()
		{
			StartRun ();
			UnbreakableCrate crate = Place (UnbreakableCrate.Pool, 300);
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
		public void HeroSlidesUnderWallSpikes ()
		{
			StartRun ();
			SpikesWall spikes = Place (SpikesWall.Pool, 250);
			PressBefore (spikes, 60, GameDriver.Down, true);
			RunPast (spikes);
			driver.KeyUp (GameDriver.Down);
			Assert.False (driver.Get (() => Hero.Dead), "the hero died under the wall spikes");
		}

		[Fact]
		public void AttackBreaksACrateWithoutStoppingTheHero ()
		{
			StartRun ();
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
			Assert.True (driver.Get (() => Hero.Dead && Hero.NumDeaths == deaths + 1 && Hero.DX == 0));
			float deathX = driver.Get (() => Hero.X);

			// The reset panel: Cross is Try Again (no checkpoint yet in this run).
			driver.Frames (100);
			driver.Press (GameDriver.Cross, 10);
			Assert.True (driver.Get (() => Game.CurrentGameStateName == "InGame" && !Hero.Dead && Hero.DX > 0));
			Assert.True (driver.Get (() => Hero.X < deathX - 100), "the run did not restart from the start");
		}
	}
}
