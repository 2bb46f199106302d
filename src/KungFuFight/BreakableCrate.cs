/*
 * A floor-standing crate obstacle that gets its breaking-on-hit behaviour from
 * HitBreakableObstacle and comes from a shared pool of five. It removes itself once it scrolls off
 * to the left, and that removal hands it back to the pool for reuse.
 */
using PixelEngine;

namespace KungFuFight
{
    public class BreakableCrate : HitBreakableObstacle
    {
        public BreakableCrate()
        {
            Image = PixGame.Instance.GetImage("BreakableCrate");
            GenerateCollisionMaskFromImage();
            // The bottom edge rests on the floor line, and the zero gravity below keeps it there.
            Y = KungFuGame.FloorOffset - Image.Height;
            Gravity = 0;
        }

        public override void RemovedFromGame()
        {
            base.RemovedFromGame();
            Pool.ReleaseObject(this);
        }

        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);
            // The crate is removed once X plus the image width drops below CameraX; with CameraX
            // 100 and a width of 20, that happens at any X under 80.
            if (X < PixGame.Instance.CameraX - Image.Width)
            {
                PixGame.Instance.RemoveObject(this);
            }
        }

        public static PixObjectPool<BreakableCrate> Pool = new PixObjectPool<BreakableCrate>(5);
    }
}
