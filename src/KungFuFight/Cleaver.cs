/*
 * A spinning cleaver thrown at the player that flies left at a fixed speed with no gravity, in the
 * "Weapon" collision group. The High setter places it at one of two heights. Instances come from a
 * shared pool and go back to it when removed, which happens once the cleaver passes off the left
 * of the camera.
 */
using PixelEngine;

namespace KungFuFight
{
    public class Cleaver : PixEntity, IHighLowProjectile
    {
        public static PixObjectPool<Cleaver> Pool = new PixObjectPool<Cleaver>(5);

        private bool high = false;
        public bool High
        {
            get { return high; }
            set
            {
                high = value;
                // High sits 14 scaled pixels above the floor line and low sits 5. With a
                // PixelScale of 3, high puts Y 42 units above FloorOffset.
                Y = KungFuGame.FloorOffset - (high ? 14 : 5) * PixGame.PixelScale;
            }
        }
        
        public Cleaver()
        {
            Animation = new PixAnimation(PixGame.Instance.GetImage("Cleaver"), 7 * PixGame.PixelScale, 7 * PixGame.PixelScale);
            Animation.AddSequence("Rotate", new int[] { 0, 1, 2, 3 }, 12, true);

            SetCollisionGroup("Weapon");
            GenerateCollisionMaskFromAnimation();
        }

        public override void AddedToGame()
        {
            base.AddedToGame();

            // The sound depends on high at the moment of adding, so High has to be set before the
            // cleaver is added.
            PixGame.Instance.PlaySound(high ? "ShurikenHigh" : "ShurikenLow");
        }

        public override void RemovedFromGame()
        {
            base.RemovedFromGame();

            // Every removal, including one by the Player on a hit, ends here, so the instance can
            // be reused for a later throw.
            Pool.ReleaseObject(this);
        }

        public override void Initialize()
        {
            base.Initialize();

            Depth = 0.4f;
            DX = -60 * PixGame.PixelScale;
            Gravity = 0;
        }

        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);

            // The cleaver is removed only when it is fully past the left edge, meaning its right
            // edge (X plus the sprite width) is left of CameraX.
            if (X < PixGame.Instance.CameraX - Animation.SpriteWidth)
            {
                PixGame.Instance.RemoveObject(this);
            }
        }
    }
}
