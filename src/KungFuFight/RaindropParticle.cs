/*
 * A particle type that moves a particle down by its DY each update. Once the particle passes a
 * splash line that lies lower for greater depth, it emits a "Rainsplash" there and the particle
 * ends. A drop that drifts behind the camera's left edge is moved to the right edge and ends if
 * that is past MaxX.
 */
using PixelEngine;

namespace KungFuFight
{
    public class RaindropParticle : SimplePhysicsParticle
    {
        private int minX = 0;
        private int maxX = int.MaxValue;

        public int MinX
        {
            get { return minX;  }
            set { minX = value;  }
        }

        public int MaxX
        {
            get { return maxX;  }
            set { maxX = value;  }
        }

        public override bool UpdateParticle(PixParticle particle, float secondsElapsed)
        {
            particle.Y += particle.DY * secondsElapsed;
            // The splash line is BaseY - 30s + 50s * depth, where s is PixelScale. Depth 0.2
            // splashes at BaseY - 20s, and depth 0.8 at BaseY + 10s.
            if (particle.Y > BaseY - PixGame.PixelScale * 30 + PixGame.PixelScale * particle.Depth * 50)
            {
                ParticleSystem.Emit(
                    "Rainsplash",
                    particle.X, particle.Y,
                    0.8f);
                // Returning false ends the drop, which the splash replaces.
                return false;
            }
            else
            {
                // A drop left behind by the scrolling camera is moved to the right edge instead of
                // being lost.
                if (particle.X < PixGame.Instance.CameraX - 3)
                {
                    particle.X = PixGame.Instance.CameraX + PixGame.Instance.ScreenWidth;
                    if (particle.X > maxX)
                        return false;
                }
                return true;
            }
        }

    }

}
