/*
 * A pooled ceiling obstacle that hangs at the ceiling line and draws a separate background sprite
 * behind itself at the same position. It returns itself to a pool of three when removed, and it
 * removes itself after scrolling past the left edge of the camera.
 */
using PixelEngine;

namespace KungFuFight
{
    public class HangingTuna : Obstacle
    {
        private PixDrawable background;

        public HangingTuna()
        {
            Image = PixGame.Instance.GetImage("HangingTuna");
            SetCollisionGroup("Obstacle");
            GenerateCollisionMaskFromImage();
            // The background is a separate drawable at depth 0.65 that holds no position of its
            // own; Draw copies the tuna's X and Y into it every frame.
            background = new PixDrawable { Image = PixGame.Instance.GetImage("HangingTunaBG"), Depth = 0.65f };
            Y = KungFuGame.CeilingOffset;
            Gravity = 0;
        }

        public override void RemovedFromGame()
        {
            base.RemovedFromGame();
            Pool.ReleaseObject(this);
        }

        /// <summary>
        /// The background is handed the same scene, so it ends up in the scene the tuna was placed
        /// in.
        /// </summary>
        public override void SetScene(PixScene scene)
        {
            base.SetScene(scene);
            background.SetScene(scene);
        }

        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);
            // The tuna is removed once X + Image.Width is below CameraX, which means its whole
            // image lies left of that point.
            if (X < PixGame.Instance.CameraX - Image.Width)
            {
                PixGame.Instance.RemoveObject(this);
            }
        }

        public override void Draw()
        {
            // The background is positioned and drawn before base.Draw, so it always sits under the
            // tuna at the same coordinates.
            background.X = X;
            background.Y = Y;
            background.Draw();
            base.Draw();
        }

        public static PixObjectPool<HangingTuna> Pool = new PixObjectPool<HangingTuna>(3);
    }
}
