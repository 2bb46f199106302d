/*
 * Pooled garden shrub that stands at a random height above the floor. Once the camera scrolls past
 * it, the shrub removes itself and returns to Pool.
 */
using System;
using Sce.PlayStation.Core;
using PixelEngine;
using Microsoft.Xna.Framework;

namespace KungFuFight
{
    public class GardenShrub : PixEntity
    {
        public static PixObjectPool<GardenShrub> Pool = new PixObjectPool<GardenShrub>(5);

        public GardenShrub()
        {
            this.Image = PixGame.Instance.GetImage("GardenShrub");
            this.Depth = 0.75f;
        }

        public override void Initialize()
        {
            base.Initialize();

            // Ten scaled pixels plus a random draw lift the bottom edge off the floor line; a draw
            // of 2 with PixelScale 2 gives 24 pixels.
            this.Y = KungFuGame.FloorOffset - this.Height - PixGame.PixelScale * (10 + PixGame.Random.Next(5));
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
