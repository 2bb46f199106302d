/*
 * Base behaviour for pooled spike traps: each frame the trap removes itself once off screen to the
 * left, and otherwise it fires a single time when the player's right edge comes within 15 scaled
 * pixels of its X, playing a clank and the "Triggered" animation. Subclasses reset triggered in
 * Initialize so a reused trap can fire again.
 */
using PixelEngine;
using System.Xml.Serialization;
namespace KungFuFight
{
    public class SpikeObstacle : AnimatedObstacle
    {
        protected bool triggered = false;

        public SpikeObstacle()
        {
            SetCollisionGroup("Obstacle");
        }

        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);
            if (X < PixGame.Instance.CameraX - Image.Width)
            {
                PixGame.Instance.RemoveObject(this);
            }
            else if (!triggered && KungFuGame.Instance.Player.BoundingBox.Right > X - 15 * PixGame.PixelScale)
            {
                triggered = true;
                PixGame.Instance.PlaySound("Clank");
                Animation.PlaySequence("Triggered");
            }
        }
    }
}
