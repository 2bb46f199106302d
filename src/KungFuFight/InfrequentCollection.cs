/*
 * Sets wide spawn gaps for RandomSpawnCollection from the difficulty mode; the pools are left for
 * the caller to set.
 */
using PixelEngine;

namespace KungFuFight
{
    public class InfrequentCollection : RandomSpawnCollection
    {
        public InfrequentCollection()
        {
            // A mode not listed here leaves both values at 0.
            switch (KungFuGame.Instance.DifficultyMode)
            {
                case EDifficultyMode.Normal:
                    SpawnDeltaBase = 150 * PixGame.PixelScale;
                    SpawnDeltaVariance = 50 * PixGame.PixelScale;
                    break;
                case EDifficultyMode.Hard:
                    SpawnDeltaBase = 100 * PixGame.PixelScale;
                    SpawnDeltaVariance = 50 * PixGame.PixelScale;
                    break;
                // Only the base gap shrinks with difficulty, going 150, 100 and then 75 scaled
                // pixels; the variance stays at 50.
                case EDifficultyMode.Brutal:
                    SpawnDeltaBase = 75 * PixGame.PixelScale;
                    SpawnDeltaVariance = 50 * PixGame.PixelScale;
                    break;
            }
        }
    }
}
