/*
 * A pooled, spinning barrel in the "Weapon" collision group. It is launched leftward on one of two
 * arcs chosen at random, bounces off the floor with a thump, camera shake and dust, and is removed
 * once it moves outside the camera's horizontal view. Hit sends it back to the right, and only
 * after that does touching a "Villain"-group object shatter it. The shatter takes one point off
 * the HealthBar, raises the villain's throw rate, and makes the villain charge when one point is
 * left or slouch otherwise. Initialize resets the arc and the hit flag, so every reuse from Pool
 * depends on it.
 */
using System;
using PixelEngine;

namespace KungFuFight
{
    public class BarrelFlying : PixEntity
    {
        /// <summary>
        /// RemovedFromGame returns each barrel to this shared pool so it can be obtained again.
        /// </summary>
        public static PixObjectPool<BarrelFlying> Pool = new PixObjectPool<BarrelFlying>(1);

        /// <summary>
        /// Decides in Initialize whether the barrel takes the high arc or the low arc.
        /// </summary>
        private static BoolBucket highLowBucket = new BoolBucket(PixGameBase.Random);

        public BarrelFlying()
        {
            // Each frame is 11 by 10 art pixels, scaled by PixelScale.
            Animation = new PixAnimation(PixGame.Instance.GetImage("BarrelFlying"), 11 * PixGame.PixelScale, 10 * PixGame.PixelScale);
            Animation.AddSequence("Rotate", new int[] { 0, 1, 2, 3 }, 12, true);
            SetCollisionGroup("Weapon");
            // The mask is built from the animation, so it must come after the animation is
            // created.
            GenerateCollisionMaskFromAnimation();
            Animation.PlaySequence("Rotate");
        }

        public override void RemovedFromGame()
        {
            base.RemovedFromGame();
            Pool.ReleaseObject(this);
        }

        /// <summary>
        /// The chosen arc is kept so Hit can give the return throw a matching lift.
        /// </summary>
        bool high = false;
        bool hit = false;
        public override void Initialize()
        {
            base.Initialize();
            Depth = 0.7f;
            // The high arc is slow and steep (DX -45, DY -84), and the low arc is fast and flat
            // (DX -120, DY -30), both times PixelScale. Negative DY is upward, because the floor
            // test treats a larger Y as lower.
            if (highLowBucket.Choose())
            {
                DX = -45 * PixGame.PixelScale;
                DY = -84 * PixGame.PixelScale;
                high = true;
            }
            else
            {
                DX = -120 * PixGame.PixelScale;
                DY = -30 * PixGame.PixelScale;
                high = false;
            }
            hit = false;
            Gravity = 360 * PixGame.PixelScale;
        }

        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);

            // The barrel is removed once it is a full sprite width left of the camera, or past the
            // right edge of the screen.
            if (X < PixGame.Instance.CameraX - Animation.SpriteWidth || X > PixGame.Instance.CameraX + PixGame.Instance.ScreenWidth)
                PixGame.Instance.RemoveObject(this);
            else
            {
                // The barrel is clamped onto the floor and its vertical speed is reversed at 90
                // percent, so a landing at DY 100 rebounds at -90.
                if (Y > KungFuGame.FloorOffset - Height)
                {
                    Y = KungFuGame.FloorOffset - Height;
                    DY = -DY * 0.9f;
                    PixGame.Instance.PlaySound("Thump");
                    KungFuGame.Instance.ShakeCamera(PixGame.PixelScale * 0.5f, PixGame.PixelScale * 0.5f, 0.2f);
                    for (int i = 0; i < 3; i++)
                    {
                        KungFuGame.Instance.DustParticleSystem.Emit(
                            "Dust",
                            X + 3 * PixGame.PixelScale, Y + 4 * PixGame.PixelScale,
                            Depth
                           );
                    }
                }

                // Until Hit is called the barrel only bounces; the villain check applies only to
                // returned barrels.
                if (hit )
                {
                    if(Scene.CheckCollision(this, "Villain") != null)
                    {
                        // The barrel bursts into pixels taken from its own mask, which keep half
                        // its current velocity.
                        KungFuGame.Instance.PixelParticlSystem.EmitFromMask(
                            "PixelExplode",
                            X, Y,
                            DX * 0.5f, DY * 0.5f,
                            0.4f, mask, PixGame.PixelScale, (int)width, (int)height
                           );
                        PixGame.Instance.PlaySound("Smash");
                        KungFuGame.Instance.HealthBar.NumHealth -= 1;
                        Villain.Instance.IncreaseThrowRate();
                        // When the villain has one health point left it charges instead of
                        // slouching.
                        if (KungFuGame.Instance.HealthBar.NumHealth == 1)
                        {
                            Villain.Instance.Charge();
                        }
                        else
                            Villain.Instance.Animation.PlaySequence("Slouch", 0, true);

                        PixGame.Instance.RemoveObject(this);
                    }
                }
            }
        }

        public void Hit()
        {
            KungFuGame.Instance.Quip("Ha!");
            DX = 240 * PixGame.PixelScale;
            // A high-arc barrel comes back with a lift of -90, and a low-arc barrel with a steeper
            // -120, times PixelScale.
            DY = (high ? -90 : -120) * PixGame.PixelScale;
            hit = true;
        }

    }
}
