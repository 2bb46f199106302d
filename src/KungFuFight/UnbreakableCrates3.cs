/*
 * A floor obstacle that always reports blocking low, picks one of two images when it is
 * constructed, and rests on the floor line with no gravity. It removes itself after passing the
 * left edge of the camera and returns to a pool of twenty.
 */
using PixelEngine;

namespace KungFuFight
{
    public class UnbreakableCrates3: Obstacle
    {
        public override bool BlocksLow
        {
            // The value is fixed at true for every instance.
            get { return true; }
        }

        public UnbreakableCrates3()
        {
            // The image variant is chosen only in the constructor, so a pooled instance keeps the
            // same look each time it is reused.
            if(UnbreakableCrate.AltBucket.Choose())
                Image = PixGame.Instance.GetImage("UnbreakableCrates3");
            else
                Image = PixGame.Instance.GetImage("UnbreakableCrates3Alt");
            SetCollisionGroup("Obstacle");
            GenerateCollisionMaskFromImage();
            // The collision mask is built from whichever image was chosen, and the image height
            // sets the Y that puts the bottom on FloorOffset.
            Y = KungFuGame.FloorOffset - Image.Height;
            Gravity = 0;
        }

        public override void RemovedFromGame()
        {
            base.RemovedFromGame();
            Pool.ReleaseObject(this);
        }

        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);
            if (X < PixGame.Instance.CameraX - Image.Width)
            {
                PixGame.Instance.RemoveObject(this);
            }
        }

        public static PixObjectPool<UnbreakableCrates3> Pool = new PixObjectPool<UnbreakableCrates3>(20);
    }
}
