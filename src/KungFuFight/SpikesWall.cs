/*
 * A two-layer wall spike trap built on SpikeObstacle's trigger logic. A background layer at depth
 * 0.7 copies the foreground's current frame rectangle and position. Each pooled instance resets to
 * the untriggered frame in Initialize and goes back to its pool of eight on removal.
 */
using PixelEngine;

namespace KungFuFight
{
    public class SpikesWall : SpikeObstacle
    {
        private PixDrawable bgImage;

        public SpikesWall()
        {
            Animation = new PixAnimation(PixGame.Instance.GetImage("SpikesWall"), 11 * PixGame.PixelScale, 19 * PixGame.PixelScale);
            Animation.AddSequence("UnTriggered", new int[] { 0 });
            Animation.AddSequence("Triggered", new int[] { 1 });
            // The hit area comes from a dedicated mask image, not from the visible sprite.
            GenerateCollisionMaskFromImage(PixGame.Instance.GetImage("SpikesWallMask"));
            bgImage = new PixDrawable { Image = PixGame.Instance.GetImage("SpikesWallBG") };
            bgImage.Depth = 0.7f;
        }

        public override void RemovedFromGame()
        {
            base.RemovedFromGame();
            Pool.ReleaseObject(this);
        }

        public override void SetScene(PixScene scene)
        {
            base.SetScene(scene);
            bgImage.SetScene(scene);
        }

        public override void Initialize()
        {
            base.Initialize();
            triggered = false;
            // The top of the wall sits 22 scaled pixels above FloorOffset.
            Y = KungFuGame.FloorOffset - PixGame.PixelScale * 22;
            // Resetting triggered and the frame is needed because pooled instances keep their
            // state from earlier use.
            Animation.PlaySequence("UnTriggered");
        }

        public static PixObjectPool<SpikesWall> Pool = new PixObjectPool<SpikesWall>(8);

        public override void Draw()
        {
            bgImage.X = X;
            bgImage.Y = Y;
            // Sharing the frame rectangle keeps the background showing the same untriggered or
            // triggered state as the spikes.
            bgImage.SrcRectangle = Animation.SpriteSubRectangle;
            bgImage.Draw();
            base.Draw();
        }
    }
}
