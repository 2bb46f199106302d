/*
 * Pooled wall hanging that picks one of two images each time it is initialized. It removes itself
 * once the camera has passed it, then returns to Pool.
 */
using System;
using Sce.PlayStation.Core;
using PixelEngine;
using Microsoft.Xna.Framework;

namespace KungFuFight
{
    public class WallHanging : PixEntity
    {
        public static BoolBucket bucket = new BoolBucket(PixGame.Random);

        public static PixObjectPool<WallHanging> Pool = new PixObjectPool<WallHanging>(5);

        public WallHanging()
        {
        }

        public override void Initialize()
        {
            base.Initialize();

            // The image is chosen here, so a reused hanging may switch image, and Image stays
            // unset until Initialize runs, which Update's removal check depends on.
            this.Image = PixGame.Instance.GetImage(bucket.Choose() ? "WallHanging" : "WallHanging2");
            this.Depth = 0.7f;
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
