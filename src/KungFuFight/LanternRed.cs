/*
 * Pooled red lantern scenery that removes itself once the camera passes it and then returns to
 * Pool.
 */
using Sce.PlayStation.Core;
using PixelEngine;
using Microsoft.Xna.Framework;

namespace KungFuFight
{
    public class LanternRed : PixEntity
    {
        public static PixObjectPool<LanternRed> Pool = new PixObjectPool<LanternRed>(5);

        public LanternRed()
        {
            this.Image = PixGame.Instance.GetImage("LanternRed");
        }

        public override void Initialize()
        {
            base.Initialize();

            // Only Depth is set here, so the lantern keeps whatever Y it is given.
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
