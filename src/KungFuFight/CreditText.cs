/*
 * Pooled credit entry for CreditDisplay: obstacle text that removes itself once its X is more than
 * its width left of the camera, then returns to Pool for reuse.
 */
using Sce.PlayStation.Core;
using PixelEngine;
using Microsoft.Xna.Framework;

namespace KungFuFight
{
    public class CreditText : PixCollidableText
    {
        public static PixObjectPool<CreditText> Pool = new PixObjectPool<CreditText>(5);

        public CreditText()
            : base()
        {
        }

        public override void RemovedFromGame()
        {
            base.RemovedFromGame();

            Pool.ReleaseObject(this);
        }

        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);

            if (this.X < PixGame.Instance.CameraX - this.width)
            {
                PixGame.Instance.RemoveObject(this);
            }
        }
    }
}
