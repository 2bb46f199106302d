using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using PixelEngine;
using Xunit;

namespace KungFuFight.Tests
{
	/// <summary>The engine's world rules, on engine objects made here (images need the shared game's device).</summary>
	[Collection ("Game")]
	public class WorldRulesTests
	{
		readonly GameDriver driver = GameDriver.Instance;

		/// <summary>An image of width x height whose only solid pixels are the given (x, y) pairs.</summary>
		PixImage Image (int width, int height, params int[] solid)
		{
			Color[] pixels = new Color[width * height];
			for (int i = 0; i < solid.Length; i += 2)
				pixels[solid[i + 1] * width + solid[i]] = Color.White;
			driver.Frames (1);
			return driver.Get (() => new PixImage (new Texture2D (driver.Game.GraphicsDevice, width, height), pixels));
		}

		class Counted : PixObject
		{
			public int Initialized;
			public override void Initialize () { Initialized++; }
		}

		[Fact]
		public void PixelCollisionTestsMaskPixelsAtTheirOffsets ()
		{
			// Two 2x2 frames side by side: frame 0 is solid at its top-left, frame 1 at its bottom-right.
			PixImage sheet = Image (4, 2, 0, 0, 3, 1);
			PixCollidableObject a = new PixCollidableObject { Image = sheet, SrcRectangle = new Rectangle (0, 0, 2, 2) };
			a.GenerateCollisionMaskFromImage ();
			PixCollidableObject b = new PixCollidableObject { Image = Image (2, 2, 0, 0), X = 1, Y = 1 };
			b.GenerateCollisionMaskFromImage ();

			// Boxes overlap at (1,1): a's frame 0 is empty there, frame 1 is solid.
			Assert.False (PixelCollision.CheckCollision (a, a.Mask, b, b.Mask));
			a.Mask.MaskOffsetX = 2;
			Assert.True (PixelCollision.CheckCollision (a, a.Mask, b, b.Mask));
			// No mask counts as a solid box; boxes that only touch never collide.
			a.Mask.MaskOffsetX = 0;
			Assert.True (PixelCollision.CheckCollision (a, null, b, b.Mask));
			b.X = 2;
			Assert.False (PixelCollision.CheckCollision (a, null, b, null));

			// The scene finds only group members that are in the world and enabled.
			b.X = 1;
			a.Mask.MaskOffsetX = 2;
			b.SetCollisionGroup ("WorldRulesTests");
			Assert.Null (driver.Get (() => driver.Game.Scene.CheckCollision (a, "WorldRulesTests")));
			driver.Run (() => driver.Game.AddObject (b));
			Assert.Same (b, driver.Get (() => driver.Game.Scene.CheckCollision (a, "WorldRulesTests")));
			b.CollisionEnabled = false;
			Assert.Null (driver.Get (() => driver.Game.Scene.CheckCollision (a, "WorldRulesTests")));
			driver.Run (() => driver.Game.RemoveObject (b));
		}

		[Fact]
		public void EntityUpdateAddsGravityToSpeedThenMoves ()
		{
			PixEntity e = new PixEntity { X = 10, Y = 0, DX = 2, DY = -5, Gravity = 10 };
			e.Update (0.5f);
			Assert.Equal (new[] { 11f, 0f, 0f }, new[] { e.X, e.Y, e.DY });
			e.Update (0.5f);
			Assert.Equal (new[] { 12f, 2.5f, 5f }, new[] { e.X, e.Y, e.DY });
		}

		[Fact]
		public void PoolInitializesEveryObtainAndGameObjectsReturnOnRemovalOnce ()
		{
			PixObjectPool<Counted> pool = new PixObjectPool<Counted> (2);
			Counted first = pool.ObtainObject ();
			Assert.Equal (1, first.Initialized);
			Assert.NotSame (first, pool.ObtainObject ());
			pool.ReleaseObject (first);
			Assert.Same (first, pool.ObtainObject ());
			Assert.Equal (2, first.Initialized);

			// A pooled game object gives itself back when removed from the world, once per removal.
			driver.ToMainMenu ();
			driver.Run (() => {
				BreakableCrate crate = BreakableCrate.Pool.ObtainObject ();
				driver.Game.AddObject (crate);
				driver.Game.RemoveObject (crate);
				driver.Game.RemoveObject (crate);
				Assert.Same (crate, BreakableCrate.Pool.ObtainObject ());
				Assert.NotSame (crate, BreakableCrate.Pool.ObtainObject ());
			});
		}

		[Fact]
		public void ShuffleBagDrawsEveryTicketOnceThenRefills ()
		{
			RandomBucket<string> bucket = new RandomBucket<string> (new PixRandom ()).Add ("a", 3).Add ("b", 1);
			string[] draws = Enumerable.Range (0, 4).Select (i => bucket.Choose ()).OrderBy (s => s).ToArray ();
			Assert.Equal (new[] { "a", "a", "a", "b" }, draws);
			Assert.Equal (0, bucket.ChooseCount ());
			// An empty bag still chooses: it is refilled first.
			Assert.Contains (bucket.Choose (), new[] { "a", "b" });
			Assert.Equal (3, bucket.ChooseCount ());
			bucket.Reset ();
			Assert.Equal (4, bucket.ChooseCount ());
			bucket.Clear ();
			Assert.Equal ("c", bucket.Add ("c", 1).Choose ());
		}

		[Fact]
		public void AnimationSequencesAdvanceLoopHoldAndReturn ()
		{
			// Four 1x1 frames in a row; the frame shown is SpriteSubRectangle.X.
			PixAnimation animation = new PixAnimation (Image (4, 1), 1, 1);
			animation.AddSequence ("Run", new[] { 1, 2 }, 10, true);
			animation.AddSequence ("Kick", new[] { 3, 0 }, 10, false);
			PixEntity e = new PixEntity { Animation = animation };
			int Frame () => animation.SpriteSubRectangle.X;

			// The first sequence plays by itself, loops, and shows its frame to the entity.
			Assert.Equal (1, Frame ());
			e.Update (0.1f);
			Assert.Equal (new[] { 2, 2 }, new[] { Frame (), e.SrcRectangle.X });
			e.Update (0.1f);
			Assert.Equal (1, Frame ());

			// Played once with return: back to Run where it was left.
			e.Update (0.1f);
			animation.PlaySequence ("Kick", 0, true);
			Assert.Equal (3, Frame ());
			e.Update (0.1f);
			Assert.Equal (0, Frame ());
			e.Update (0.1f);
			Assert.Equal (2, Frame ());

			// Resumed at a position; a finished sequence without return holds its last frame.
			animation.PlaySequence ("Run", 1.5f);
			Assert.Equal (2, Frame ());
			animation.PlaySequence ("Kick");
			e.Update (0.5f);
			Assert.Equal (0, Frame ());
		}
	}
}
