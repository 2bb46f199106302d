/*
 * Pooled torch scenery with a looping flicker animation, fixed at a set height, removed once the
 * camera passes it, and then returned to Pool.
 */
using Sce.PlayStation.Core;
using PixelEngine;
using Microsoft.Xna.Framework;

namespace KungFuFight
{
    public class Torch : PixEntity
    {
        public static PixObjectPool<Torch> Pool = new PixObjectPool<Torch>(5);

        public Torch()
        {
            // Frames are 9 by 10 scaled pixels. Flicker steps 0, 1, 2, 1, so the flame swings back
            // instead of jumping from the last frame to the first.
            this.Animation = new PixAnimation(PixGame.Instance.GetImage("Torch"),
                9 * PixGame.PixelScale, 10 * PixGame.PixelScale);

            this.Animation.AddSequence("Flicker", new int[] { 0, 1, 2, 1 }, 6f, true);
        }

        public override void RemovedFromGame()
        {
            base.RemovedFromGame();

            Pool.ReleaseObject(this);
        }

        public override void Initialize()
        {
            base.Initialize();

            // Top edge 35 scaled pixels above the floor line, independent of the frame height.
            this.Y = KungFuGame.FloorOffset - PixGame.PixelScale * 35;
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
