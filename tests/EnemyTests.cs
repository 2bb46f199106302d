using System;
using KungFuFight;
using PixelEngine;
using Xunit;

namespace KungFuFight.Tests
{
	[Collection ("Game")]
	public class EnemyTests
	{
		readonly GameDriver driver = GameDriver.Instance;
		KungFuGame Game { get { return driver.Game; } }
		static int S { get { return PixGame.PixelScale; } }

		// A story run from the start as Continue Game starts it (no How To Play), the hero running.
		void StartRun ()
		{
			driver.ToMainMenu ();
			bool showHowTo = driver.Get (() => Game.SaveData.ShowHowTo);
			driver.Run (() => {
				Game.SaveData.ShowHowTo = false;
				// An awarded trophy counts no more; other tests may have earned these.
				foreach (string trophy in new[] { "Pacifist", "OnFire", "DeathFromAbove", "LowBlow", "PoleVault", "HighJump" })
					Game.Trophies [trophy].Awarded = false;
				Game.SetDifficultyMode (EDifficultyMode.Normal);
				Game.StartAtSavedCheckpoint = false;
				Game.CameraY = 5000f;
				Game.SetGameState ("InGame");
				Game.DoEndGame (false, true);
			});
			// StopGame left him at -10000; the restart after the fade places him at the start.
			driver.Until (() => Game.Player.X > 0 && Game.Player.DX > 0 && !Game.Player.Dead, 200, "running");
			driver.Run (() => Game.SaveData.ShowHowTo = showHowTo);
		}

		// Puts a pooled object in the world artAhead art pixels ahead of the hero, as rooms and throwers do.
		T Spawn<T> (PixObjectPool<T> pool, float artAhead, Action<T> before = null) where T : PixEntity, new ()
		{
			return driver.Get (() => {
				T e = pool.ObtainObject ();
				e.X = Game.Player.X + artAhead * S;
				if (before != null)
					before (e);
				Game.AddObject (e);
				return e;
			});
		}

		// Steps until the gap between the hero's front and e is at most gap art pixels.
		void Approach (PixEntity e, float gap)
		{
			driver.Until (() => (e.X - Game.Player.X - Game.Player.Width) / S <= gap, 300, "hero near " + e.GetType ().Name
				+ driver.Get (() => string.Format (" (hero {0} dead {1}, it {2}, camera {3}, {4})", Game.Player.X, Game.Player.Dead, e.X, Game.CameraX, Game.CurrentGameStateName)));
		}

		int Count (string trophy) { return driver.Get (() => Game.Trophies [trophy].NumberAcheived); }
		bool HeroDead { get { return driver.Get (() => Game.Player.Dead); } }

		[Fact]
		public void EnemyDiesToTheHerosAttack ()
		{
			StartRun ();
			EnemyGray gray = Spawn (EnemyGray.Pool, 60);
			Approach (gray, 6);
			driver.Press (GameDriver.Square, 10);

			Assert.False (driver.Get (() => gray.CollisionEnabled));
			Assert.False (HeroDead);
			Assert.Equal (1, Count ("OnFire"));
		}

		[Fact]
		public void EnemyKillsAHeroWhoDoesNotAttack ()
		{
			StartRun ();
			EnemyGrayRunner runner = Spawn (EnemyGrayRunner.Pool, 150);
			float startX = driver.Get (() => runner.X);
			driver.Until (() => Game.Player.Dead, 150, "hero killed");

			Assert.True (driver.Get (() => runner.CollisionEnabled && runner.X < startX - 20 * S));
		}

		[Fact]
		public void ThrownShurikenKillsTheHero ()
		{
			StartRun ();
			EnemyRed red = Spawn (EnemyRed.Pool, 150);
			driver.Until (() => Game.Player.Dead, 150, "hero killed");

			// He fell before reaching the thrower, who is unharmed.
			Assert.True (driver.Get (() => red.CollisionEnabled && Game.Player.X + Game.Player.Width < red.X));
		}

		[Fact]
		public void JumpingAHighShurikenCountsForHighJump ()
		{
			StartRun ();
			Shuriken star = Spawn (Shuriken.Pool, 60, s => s.High = true);
			// Jumping 16 art pixels before it keeps his feet above it all the way past.
			Approach (star, 17.25f);
			driver.Press (GameDriver.Cross);
			driver.Until (() => Game.Player.X > star.X + star.Width, 60, "past the shuriken");

			Assert.False (HeroDead);
			Assert.Equal (1, Count ("HighJump"));
		}

		[Fact]
		public void ChefsSakeReachesTheHeroAndBreaksHarmlesslyOnAnAttack ()
		{
			StartRun ();
			// Off screen ahead, as rooms place him: the lob must still reach the hero.
			Spawn (EnemyChefSake.Pool, 215);
			SakeThrown sake = null;
			driver.Until (() => (sake = Game.FindClosest (Game.Player, "Weapon", 40 * S) as SakeThrown) != null
				&& (sake.X - Game.Player.X - Game.Player.Width) / S < 4, 200, "sake near the hero");
			driver.Press (GameDriver.Square, 2);

			Assert.False (HeroDead);
			Assert.Null (driver.Get (() => Game.FindClosest (Game.Player, "Weapon", 40 * S)));
		}

		[Fact]
		public void BattedBarrelsCostTheVillainHealthUntilHeCharges ()
		{
			StartRun ();
			driver.Run (() => {
				// Near him already, so it all happens before the ox cart (480 art pixels in).
				Villain.Instance.StartChase (120 * S);
				Villain.Instance.X = Game.Player.X + 120 * S;
				Villain.Instance.AttackEnabled = false;
				Game.HealthBar.Visible = true;
				Game.HealthBar.NumHealth = 3;
			});
			for (int health = 2; health >= 1; health--) {
				// A barrel bouncing over his head passes harmlessly: the next one comes.
				for (int tries = 0; tries < 4 && driver.Get (() => Game.HealthBar.NumHealth) > health && !HeroDead; tries++) {
					// The slow lob, so the bat's timing does not hang on one frame.
					BarrelFlying barrel = Spawn (BarrelFlying.Pool, 60, b => { b.Y = KungFuGame.FloorOffset - 22 * S; b.DX = -45 * S; });
					Approach (barrel, 8);
					driver.Press (GameDriver.Square);
					for (int i = 0; i < 150 && driver.Get (() => Game.HealthBar.NumHealth) > health; i++)
						driver.Frames (1);
				}
				Assert.Equal (health, driver.Get (() => Game.HealthBar.NumHealth));
				Assert.False (HeroDead);
				Assert.Equal (health == 1, driver.Get (() => Villain.Instance.Charging));
			}

			// Charging, he kills a hero who does not meet him with an attack.
			driver.Until (() => Game.Player.Dead, 200, "hero killed by the charge");
			Assert.False (driver.Get (() => Villain.Instance.Dead));
		}

		[Fact]
		public void KicksCountDeathFromAboveLowBlowAndPoleVault ()
		{
			// A jump kick.
			StartRun ();
			Approach (Spawn (EnemyGray.Pool, 60), 10);
			driver.Press (GameDriver.Cross, 1);
			driver.Press (GameDriver.Square, 20);
			Assert.False (HeroDead);
			Assert.Equal (1, Count ("DeathFromAbove"));

			// A slide kick.
			EnemyGray gray = Spawn (EnemyGray.Pool, 60);
			driver.KeyDown (GameDriver.Down);
			Approach (gray, 6);
			driver.Press (GameDriver.Square, 10);
			driver.KeyUp (GameDriver.Down);
			Assert.False (HeroDead);
			Assert.Equal (1, Count ("LowBlow"));

			// A jump kick over a high thrust: Pole Vault, not Death From Above.
			EnemyPolearm pole = null;
			for (int i = 0; i < 4 && (pole == null || !driver.Get (() => pole.ThrustingHigh)); i++) {
				if (pole != null)
					driver.Run (() => Game.RemoveObject (pole));
				pole = Spawn (EnemyPolearm.Pool, 60);
				driver.Frames (1);
			}
			Assert.True (driver.Get (() => pole.ThrustingHigh));
			Approach (pole, 14);
			driver.Press (GameDriver.Cross, 1);
			driver.Press (GameDriver.Square, 20);
			Assert.False (HeroDead);
			Assert.True (driver.Get (() => Game.Trophies ["PoleVault"].Awarded));
			Assert.Equal (1, Count ("DeathFromAbove"));
		}

		[Fact]
		public void AttackMeetingAPolearmKillsTheHero ()
		{
			StartRun ();
			EnemyPolearm pole = Spawn (EnemyPolearm.Pool, 40);
			Approach (pole, 4);
			driver.Press (GameDriver.Square, 10);

			Assert.True (HeroDead);
			Assert.True (driver.Get (() => pole.CollisionEnabled));
		}

		[Fact]
		public void PassingEnemiesCountsForPacifistButNotSumosAndAKillEndsTheRow ()
		{
			StartRun ();
			Spawn (EnemyGray.Pool, -14);
			Spawn (EnemySumo.Pool, -18);
			driver.Frames (2);
			Assert.Equal (1, Count ("Pacifist"));

			Approach (Spawn (EnemyGray.Pool, 40), 6);
			driver.Press (GameDriver.Square, 10);
			Assert.False (HeroDead);
			Assert.Equal (0, Count ("Pacifist"));
		}
	}
}
