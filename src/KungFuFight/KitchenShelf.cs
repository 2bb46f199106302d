/*
 * Pooled kitchen shelf that picks one of two images each time it is initialized. It removes itself
 * once the camera has passed it, then returns to Pool.
 */
using System;
using Sce.PlayStation.Core;
using PixelEngine;
using Microsoft.Xna.Framework;

namespace KungFuFight
{
    public class KitchenShelf : PixEntity
    {
        public static BoolBucket bucket = new BoolBucket(PixGame.Random);

        public static PixObjectPool<KitchenShelf> Pool = new PixObjectPool<KitchenShelf>(5);

        public KitchenShelf()
        {
        }

        public override void Initialize()
        {
            base.Initialize();

            // The image is chosen here rather than in the constructor, so a reused shelf may
            // switch image, and Image stays unset until Initialize runs even though Update's
            // removal check reads it.
            this.Image = PixGame.Instance.GetImage(bucket.Choose() ? "KitchenShelf1" : "KitchenShelf2");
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
