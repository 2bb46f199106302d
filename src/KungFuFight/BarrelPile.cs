/*
 * A pooled, motionless pile of barrels sitting 5 scaled pixels above the floor, which stages one
 * villain throw. When added, it moves 100 scaled pixels further right, turns off the villain's
 * attack and plays "RunRight". Once the villain, while not charging, passes the pile's X, the pile
 * adds one BarrelFlying, swaps to the "BarrelsTwo" image, plays "Throw" and turns the attack back
 * on. The pile removes itself after it has scrolled fully off the left of the camera.
 */
using PixelEngine;

namespace KungFuFight
{
    public class BarrelPile : PixEntity
    {
        public static PixObjectPool<BarrelPile> Pool = new PixObjectPool<BarrelPile>(1);

        public BarrelPile()
        {
            Image = PixGame.Instance.GetImage("Barrels");
            Depth = 0.7f;
            // The bottom of the image sits 5 scaled pixels above FloorOffset, and zero gravity
            // keeps it there.
            Y = KungFuGame.FloorOffset - Height - PixGame.PixelScale * 5;
            Gravity = 0;
        }

        public override void AddedToGame()
        {
            base.AddedToGame();
            // This adds to whatever X the spawner set before adding the pile.
            X += PixGame.PixelScale * 100;

            Villain.Instance.AttackEnabled = false;
            Villain.Instance.ResetThrow();
            Villain.Instance.Animation.PlaySequence("RunRight", 0, false);
        }

        public override void RemovedFromGame()
        {
            base.RemovedFromGame();
            Pool.ReleaseObject(this);
        }

        bool hit = false;
        public override void Initialize()
        {
            base.Initialize();
            hit = false;
            // A previous use may have left the "BarrelsTwo" image in place, so the full pile is
            // restored here.
            Image = PixGame.Instance.GetImage("Barrels");
        }

        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);
            if (X < PixGame.Instance.CameraX - Image.Width)
                PixGame.Instance.RemoveObject(this);
            else if (!hit && !Villain.Instance.Charging && Villain.Instance.X > X)
            {
                // The barrel starts 5 scaled pixels right of the pile and 1 above it.
                BarrelFlying b = BarrelFlying.Pool.ObtainObject();
                b.X = X + PixGame.PixelScale * 5;
                b.Y = Y - PixGame.PixelScale;
                PixGame.Instance.AddObject(b);
                Image = PixGame.Instance.GetImage("BarrelsTwo");
                PixGame.Instance.PlaySound("Punch");
                Villain.Instance.Animation.PlaySequence("RunRight", 0, false);
                Villain.Instance.Animation.PlaySequence("Throw", 0, true);
                // Setting hit stops this pile from throwing a second barrel.
                hit = true;
                Villain.Instance.AttackEnabled = true;
                Villain.Instance.ResetThrow();
            }
        }

    }
}
