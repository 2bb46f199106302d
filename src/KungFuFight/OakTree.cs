/*
 * A single shared tree that acts as the end point of the villain's run. Each frame it checks the
 * villain's X against its own: near the tree the villain is made to stand facing right, and past
 * it the villain dies and the tree switches to its frame with the villain in it. A background
 * layer draws the same animation frame at a deeper depth.
 */
using PixelEngine;

namespace KungFuFight
{
    public class OakTree : AnimatedObstacle
    {
        public static OakTree Instance = new OakTree();

        private PixDrawable background;

        public OakTree()
        {
            // Frames are 35 by 26 art pixels, scaled by PixelScale.
            Animation = new PixAnimation(PixGame.Instance.GetImage("OakTreeFG"), 35 * PixGame.PixelScale, 26 * PixGame.PixelScale);
            // new int[1] holds the single frame 0, so "NoVillain" is frame 0 and "Villain" is
            // frame 1.
            Animation.AddSequence("NoVillain", new int[1]);
            Animation.AddSequence("Villain", new int[1] { 1 });

            Depth = 0.4f;

            background = new PixDrawable
            {
                Image = PixGame.Instance.GetImage("OakTreeBG"),
                Depth = 0.7f
            };

            // The tree's bottom sits 9 scaled pixels above FloorOffset.
            Y = KungFuGame.FloorOffset - Height - PixGame.PixelScale * 9;
        }

        public override void Initialize()
        {
            base.Initialize();
            // Each time the tree is initialized it goes back to the frame without the villain.
            Animation.PlaySequence("NoVillain");
        }

        public override void SetScene(PixScene scene)
        {
            base.SetScene(scene);
            background.SetScene(scene);
        }

        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);
            // The Dead check lets Die run only once, at the first frame the villain is past the
            // tree.
            if(!Villain.Instance.Dead)
            {
                // The two zones are checked from right to left. With PixelScale 2 and X 100, a
                // villain X above 114 triggers Die, and an X between 90 and 114 plays StandRight.
                if (Villain.Instance.X > X + PixGame.PixelScale * 7)
                {
                    Villain.Instance.Die();
                    Animation.PlaySequence("Villain");
                }
                else if (Villain.Instance.X > X - PixGame.PixelScale * 5)
                {
                    Villain.Instance.Animation.PlaySequence("StandRight");
                }
            }
        }

        public override void Draw()
        {
            background.X = X;
            background.Y = Y;
            // The background copies the current frame's source rectangle, so both layers always
            // show the same frame, with or without the villain.
            background.SrcRectangle = Animation.SpriteSubRectangle;
            background.Draw();
            base.Draw();
        }
    }
}
