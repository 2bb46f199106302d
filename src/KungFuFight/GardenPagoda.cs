/*
 * Pooled garden pagoda drawn as two layers of the same GardenPagoda image: the entity at Depth
 * 0.74 and an extra drawable at Depth 0.78. SetScene and Draw forward to the extra layer so it
 * shares the entity's scene and position. The entity alone is removed and returned to Pool.
 */
using Sce.PlayStation.Core;
using PixelEngine;
using Microsoft.Xna.Framework;

namespace KungFuFight
{
    public class GardenPagoda : PixEntity
    {
        public static PixObjectPool<GardenPagoda> Pool = new PixObjectPool<GardenPagoda>(1);

        private PixDrawable foreground;

        public GardenPagoda()
        {
            this.Image = PixGame.Instance.GetImage("GardenPagoda");
            this.Depth = 0.74f;

            this.foreground = new PixDrawable()
            {
                Image = PixGame.Instance.GetImage("GardenPagoda"),
                Depth = 0.78f
            };
        }

        public override void Initialize()
        {
            base.Initialize();

            // The bottom edge sits 16 scaled pixels above the floor line.
            this.Y = KungFuGame.FloorOffset - this.Height - PixGame.PixelScale * 16;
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

            // Copied on every Draw so the second layer stays aligned with the entity.
            this.foreground.X = this.X;
            this.foreground.Y = this.Y;
            this.foreground.Draw();
        }
    }
}
