/*
 * A rain particle system. Each Update emits about DropsPerFrame "Raindrop" particles at random X
 * across the visible screen, discards any that fall outside MinX to MaxX, and then lets the base
 * system advance all particles. Drops fall at a fixed speed, and RaindropParticle turns each one
 * into a fading "Rainsplash".
 */
using System;
using PixelEngine;

namespace KungFuFight
{
    public class RainParticleSystem : PixParticleSystem
    {
        private int minX = 0;
        private int maxX = int.MaxValue;


        public int MinX
        {
            get { return minX; }
            // The bound is also pushed into the drop type so it applies to drops that wrap around.
            set { minX = value; rainDrop.MinX = value;  }
        }

        public int MaxX
        {
            get { return maxX; }
            set { maxX = value;  rainDrop.MaxX = value;}
        }

        private RaindropParticle rainDrop;
        private RaindropParticle rainSplash;

        public RainParticleSystem()
            : base(PixGame.Instance.GetImage("Raindrop"), 10, 12, 1024)
        {
        
            // Drops fall straight down at 480 with no gravity or random speed, and BaseY anchors
            // their splash line to the floor.
            rainDrop = new RaindropParticle()
            {
                Duration = 100,
                DurationRand = 20,
                DX = 0,
                DY = 480,
                VelocityRand = 0,
                Gravity = 0,
                BaseY = KungFuGame.FloorOffset,
                Fade = false
            };

            // Splashes stay still, play frames 1 to 3 and fade over 0.17.
            rainSplash = new RaindropParticle()
            {
                Frames = new int[] { 1, 2, 3 },
                Duration = 0.17f,
                DurationRand = 0,
                DX = 0,
                DY = 0,
                BaseY = 1000,
                Fade = true
            };

            AddParticleType("Raindrop", rainDrop);
            AddParticleType("Rainsplash", rainSplash);
        }

        private float dropsPerFrame = 5;
        public float DropsPerFrame
        {
            get { return dropsPerFrame; }
            set { dropsPerFrame = value; }
        }


        public override void Update(float secondsElapsed)
        {
            // Below 1, the value works as a chance per frame, so 0.3 emits a drop on roughly 30
            // percent of frames.
            if (dropsPerFrame < 1)
            {
                if (PixGameBase.Random.Next() < dropsPerFrame)
                {
                    EmitDrop();
                }
            }
            else
            {
                // The loop rounds a fraction up, so 2.5 emits 3 drops: at i = 0, 1 and 2.
                for (int i = 0; i < dropsPerFrame; i++)
                {
                    EmitDrop();
                }
            }
            base.Update(secondsElapsed);
        }

        private void EmitDrop()
        {
            // X is measured from the camera's left edge and spans the screen width.
            int dropX = (int)PixGame.Instance.CameraX + PixGameBase.Random.Next(PixGame.Instance.ScreenWidth);
            if (dropX < minX || dropX > maxX)
                return;

            // Drops start 4 pixels above the top of the screen. A random depth between 0.2 and 0.8
            // sets how low each one splashes.
            Emit("Raindrop",
                dropX,
                -4,
                0.2f + PixGameBase.Random.Next() * 0.6f);
        }

    }

}
