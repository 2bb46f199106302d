/*
 * Pooled sky cloud that takes one of two images and depths at random on each Initialize. It sits
 * at a random height near the top, drifts by a randomized DX, and returns to Pool after the camera
 * leaves it behind.
 */
using System;
using Sce.PlayStation.Core;
using PixelEngine;
using Microsoft.Xna.Framework;

namespace KungFuFight
{
    public class Cloud : PixEntity
    {
        private static RandomBucket<bool> cloudBucket = new RandomBucket<bool>(KungFuGame.WorldRandom)
            .Add(true, 1)
            .Add(false, 1);

        public static PixObjectPool<Cloud> Pool = new PixObjectPool<Cloud>(5);

        public Cloud()
        {
        }

        public override void Initialize()
        {
            if (cloudBucket.Choose())
            {
                this.Image = PixGame.Instance.GetImage("Cloud1");
                Depth = 0.95f;
            }
            else
            {
                this.Image = PixGame.Instance.GetImage("Cloud2");
                Depth = 0.96f;
            }

            // Two scaled pixels plus a random draw; a draw of 4 gives Y = 6 * PixelScale.
            Y = (2 + PixGame.Random.Next(10)) * PixGame.PixelScale;

            // DX is 15 plus six times a random draw, so each cloud drifts at its own speed.
            this.DX = 15 + PixGame.Random.Next() * 6;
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
