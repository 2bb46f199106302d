/*
 * Pooled garden gate drawn in two layers: the entity's own image at Depth 0.8 and a separate
 * foreground drawable at Depth 0.05 that is kept on the entity's position. SetScene and Draw
 * forward to the foreground so both layers share one scene and move together. Only the entity
 * itself is pooled and removed.
 */
using Sce.PlayStation.Core;
using PixelEngine;
using Microsoft.Xna.Framework;

namespace KungFuFight
{
    public class GardenGate : PixEntity
    {
        public static PixObjectPool<GardenGate> Pool = new PixObjectPool<GardenGate>(1);

        private PixDrawable foreground;

        public GardenGate()
        {
            this.Image = PixGame.Instance.GetImage("GardenGateBG");
            this.Depth = 0.8f;

            this.foreground = new PixDrawable() { Image = PixGame.Instance.GetImage("GardenGateFG"), Depth = 0.05f };
        }

        public override void Initialize()
        {
            base.Initialize();

            this.Y = PixGame.PixelScale * 96 - this.Height - PixGame.PixelScale * 4;
        }

        public override void RemovedFromGame()
        {
            base.RemovedFromGame();

            Pool.ReleaseObject(this);
        }

        public override void SetScene(PixScene scene)
        {
            base.SetScene(scene);

            this.foreground.SetScene(scene);
        }

        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);

            if (this.X < PixGame.Instance.CameraX - this.Image.Width)
            {
                PixGame.Instance.RemoveObject(this);
            }
        }

        public override void Draw()
        {
            base.Draw();

            // The position is copied on every Draw, so the foreground follows the entity without
            // being moved anywhere else.
            this.foreground.X = this.X;
            this.foreground.Y = this.Y;
            this.foreground.Draw();
        }
    }
}
