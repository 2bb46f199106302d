/*
 * Pooled garden tree placed at a fixed height above the floor, removed once the camera passes it,
 * and then handed back to Pool.
 */
using Sce.PlayStation.Core;
using PixelEngine;
using Microsoft.Xna.Framework;

namespace KungFuFight
{
    public class GardenTree : PixEntity
    {
        public static PixObjectPool<GardenTree> Pool = new PixObjectPool<GardenTree>(5);

        public GardenTree()
        {
            this.Image = PixGame.Instance.GetImage("GardenTree");
            this.Depth = 0.75f;
        }

        public override void Initialize()
        {
            base.Initialize();

            // The bottom edge sits 20 scaled pixels above the floor line; with PixelScale 2, that
            // is 40 pixels.
            this.Y = KungFuGame.FloorOffset - this.Height - PixGame.PixelScale * 20;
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
