/*
 * Pooled animated flag scenery that plays a two-frame wave. It is removed once the camera moves
 * past it, and RemovedFromGame returns it to Pool.
 */
using Sce.PlayStation.Core;
using PixelEngine;
using Microsoft.Xna.Framework;

namespace KungFuFight
{
    public class Flag : PixEntity
    {
        public static PixObjectPool<Flag> Pool = new PixObjectPool<Flag>(5);

        public Flag()
        {
            // Frames are cut from the Flag image at 18 by 30 scaled pixels, and Wave alternates
            // frames 0 and 1.
            this.Animation = new PixAnimation(PixGame.Instance.GetImage("Flag"),
                18 * PixGame.PixelScale, 30 * PixGame.PixelScale);

            this.Animation.AddSequence("Wave", new int[] { 0, 1 }, 3f, true);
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
