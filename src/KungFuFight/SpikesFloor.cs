/*
 * A three-layer floor spike trap built on SpikeObstacle's trigger logic. The background (depth
 * 0.7), middle (0.65) and foreground layers all draw the current animation frame's rectangle at
 * the same position, so every layer switches to the sprung look together. Initialize restores the
 * untriggered state and height each time an instance is taken from the pool of eight, and removal
 * returns it to that pool.
 */
using PixelEngine;

namespace KungFuFight
{
    public class SpikesFloor : SpikeObstacle
    {
        private PixDrawable midImage;
        private PixDrawable bgImage;

        public SpikesFloor()
        {
            Animation = new PixAnimation(PixGame.Instance.GetImage("SpikesFloor"), 11 * PixGame.PixelScale, 20 * PixGame.PixelScale);
            Animation.AddSequence("UnTriggered", new int [] { 0 });
            Animation.AddSequence("Triggered", new int[] { 1 });
            // Collision uses a separate mask image rather than the drawn frame.
            GenerateCollisionMaskFromImage(PixGame.Instance.GetImage("SpikesFloorMask"));
            midImage = new PixDrawable { Image = PixGame.Instance.GetImage("SpikesFloorMid") };
            midImage.Depth = 0.65f;
            bgImage = new PixDrawable { Image = PixGame.Instance.GetImage("SpikesFloorBG") };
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
            midImage.SetScene(scene);
        }

        public override void Initialize()
        {
            base.Initialize();
            triggered = false;
            // The trap's top sits 14 scaled pixels above FloorOffset.
            Y = KungFuGame.FloorOffset - PixGame.PixelScale * 14;
            // The triggered flag and frame must both be reset here, because a pooled instance
            // keeps them from its previous use.
            Animation.PlaySequence("UnTriggered");
        }

        public static PixObjectPool<SpikesFloor> Pool = new PixObjectPool<SpikesFloor>(8);

        public override void Draw()
        {
            bgImage.X = X;
            bgImage.Y = Y;
            // Each layer copies the foreground's frame rectangle, so its sheet must have the same
            // frame layout as the main animation.
            bgImage.SrcRectangle = Animation.SpriteSubRectangle;
            bgImage.Draw();

            midImage.X = X;
            midImage.Y = Y;
            midImage.SrcRectangle = Animation.SpriteSubRectangle;
            midImage.Draw();

            // The layers are drawn from back to front before the foreground.
            base.Draw();
        }
    }
}
