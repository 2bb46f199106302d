/*
 * Pooled cat-tails scenery that stands at a random height above the floor and removes itself once
 * the camera has scrolled past it. RemovedFromGame then hands the instance back to Pool for reuse.
 */
using System;
using Sce.PlayStation.Core;
using PixelEngine;
using Microsoft.Xna.Framework;

namespace KungFuFight
{
    public class CatTails : PixEntity
    {
        public static PixObjectPool<CatTails> Pool = new PixObjectPool<CatTails>(5);

        public CatTails()
        {
            this.Image = PixGame.Instance.GetImage("CatTails");
            this.Depth = 0.75f;
        }

        public override void Initialize()
        {
            base.Initialize();

            // Subtracting Height rests the bottom edge on the floor line, and 15 scaled pixels
            // plus a random draw lift it further; with PixelScale 2 and a draw of 3 the plant sits
            // 36 pixels up.
            this.Y = KungFuGame.FloorOffset - this.Height - PixGame.PixelScale * (15 + PixGame.Random.Next(5));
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
