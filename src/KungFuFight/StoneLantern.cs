/*
 * Pooled stone lantern placed at a fixed height above the floor. It removes itself once scrolled
 * past, then returns to Pool.
 */
using Sce.PlayStation.Core;
using PixelEngine;
using Microsoft.Xna.Framework;

namespace KungFuFight
{
    public class StoneLantern : PixEntity
    {
        public static PixObjectPool<StoneLantern> Pool = new PixObjectPool<StoneLantern>(5);

        public StoneLantern()
        {
            this.Image = PixGame.Instance.GetImage("StoneLantern");
        }

        public override void Initialize()
        {
            base.Initialize();

            // The bottom edge sits 20 scaled pixels above the floor line, the same lift GardenTree
            // uses.
            this.Y = KungFuGame.FloorOffset - this.Height - PixGame.PixelScale * 20;
            this.Depth = 0.75f;
        }

        public override void RemovedFromGame()
        {
            base.RemovedFromGame();

            Pool.ReleaseObject(this);
        }

        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);

            if (this.X < PixGame.Instance.CameraX - this.Image.Width)
            {
                PixGame.Instance.RemoveObject(this);
            }
        }
    }
}
