/*
 * A spinning shuriken that flies left at a fixed height with no gravity. It comes from a shared
 * pool and goes back to it when removed after leaving the left of the camera. While flying, it
 * watches for the Player jumping past it once, and credits a HighJump trophy when a high shuriken
 * is cleared.
 */
using PixelEngine;

namespace KungFuFight
{
    public class Shuriken : PixEntity, IHighLowProjectile
    {
        public static PixObjectPool<Shuriken> Pool = new PixObjectPool<Shuriken>(5);
        
        private bool wasJumped = false;
    
        private bool high = false;
        public bool High
        {
            get { return high; }
            set
            {
                high = value;
                // High sits 14 scaled pixels above the floor line and low sits 5, the same as the
                // cleaver and sake.
                Y = KungFuGame.FloorOffset - (high ? 14: 5) * PixGame.PixelScale;
            }
        }

        public Shuriken()
        {
            Animation = new PixAnimation(PixGame.Instance.GetImage("Shuriken"), 6 * PixGame.PixelScale, 6 * PixGame.PixelScale);
            Animation.AddSequence("Rotate", new int[] { 0, 1 }, 12, true);

            SetCollisionGroup("Weapon");
            GenerateCollisionMaskFromAnimation();
        }

        public override void AddedToGame()
        {
            base.AddedToGame();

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
            Gravity = 0;
            // wasJumped is reset here because pooled instances are reused.
            wasJumped = false;
        }

        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);

            // The shuriken is removed once its right edge is left of CameraX.
            if (X < PixGame.Instance.CameraX - Animation.SpriteWidth)
            {
                PixGame.Instance.RemoveObject(this);
            }

            if (!wasJumped)
            {
                // A jump-over counts when the jumping Player's X is past the shuriken's right
                // edge. wasJumped makes this check happen only once per throw.
                if (KungFuGame.Instance.Player.Jumping && KungFuGame.Instance.Player.X > this.X + this.Width)
                {
                    wasJumped = true;
                    // Smaller Y is higher, so the Player's bottom edge has to be above the
                    // shuriken's bottom edge for a high shuriken to count as cleared.
                    if (high && KungFuGame.Instance.Player.BoundingBox.Bottom < this.BoundingBox.Bottom)
                    {
                        if (KungFuGame.Instance.Player.DoTrophies)
                        {
                            KungFuGame.Instance.BumpTrophy("HighJump");
                        }
                    }
                }
            }
        }
    }
}
