/*
 * A thrown sake bottle that starts at one of two heights, arcs upward and then falls under gravity
 * while moving left. It shatters into pixel particles when it reaches the floor or when Break is
 * called, for example by the Player on contact. Otherwise it is removed once it leaves the left of
 * the camera. Removal returns it to its shared pool.
 */
using PixelEngine;

namespace KungFuFight
{
    public class SakeThrown : PixEntity, IHighLowProjectile
    {
        public static PixObjectPool<SakeThrown> Pool = new PixObjectPool<SakeThrown>(5);

        private bool high = false;
        public bool High
        {
            get { return high; }
            set
            {
                high = value;
                // This has the same heights as the other high/low projectiles: 14 or 5 scaled
                // pixels above the floor line. The arc starts from there.
                Y = KungFuGame.FloorOffset - (high ? 14 : 5) * PixGame.PixelScale;
            }
        }
       
        public SakeThrown()
        {
            Animation = new PixAnimation(PixGame.Instance.GetImage("SakeThrown"), 8 * PixGame.PixelScale, 8 * PixGame.PixelScale);
            Animation.AddSequence("Rotate", new int[] { 0, 1, 2, 3 }, 12, true);

            SetCollisionGroup("Weapon");
            GenerateCollisionMaskFromAnimation();
        }

        public override void AddedToGame()
        {
            base.AddedToGame();

            // The sound is chosen from high at the moment of adding, so High must be set first.
            PixGame.Instance.PlaySound(high ? "ShurikenHigh" : "ShurikenLow");
        }

        public override void RemovedFromGame()
        {
            base.RemovedFromGame();

            Pool.ReleaseObject(this);
        }

        public override void Initialize()
        {
            base.Initialize();

            Depth = 0.4f;
            DX = -60 * PixGame.PixelScale;
            // The bottle starts moving upward at 45 scaled pixels per second or more, with a
            // random extra on top. At 144 of gravity, the base throw peaks after 45/144 ≈ 0.31 s.
            DY = (-45 - PixGameBase.Random.Next() * 0.3f) * PixGame.PixelScale;
            Gravity = 2 * 72 * PixGame.PixelScale;
        }

        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);

            // Reaching the floor line, where the bottom of the bottle touches FloorOffset,
            // shatters it.
            if (Y > KungFuGame.FloorOffset - Height)
            {
                Break();
            }
            else if (X < PixGame.Instance.CameraX - Animation.SpriteWidth)
            {
                PixGame.Instance.RemoveObject(this);
            }
        }

        public void Break()
        {
            KungFuGame.Instance.Quip("What a waste of sake!");

            // The particles are generated from the bottle's own mask and inherit half its
            // velocity.
            KungFuGame.Instance.PixelParticlSystem.EmitFromMask("PixelExplode", X, Y, DX * 0.5f, DY * 0.5f, Depth, mask, PixGame.PixelScale, (int)width, (int)height);
            PixGame.Instance.PlaySound("Smash");
            // Removal triggers RemovedFromGame, which returns the bottle to the pool.
            PixGame.Instance.RemoveObject(this);
        }
    }
}
