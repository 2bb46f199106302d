/*
 * Sets mid-range spawn gaps for RandomSpawnCollection from the difficulty mode; the pools are left
 * for the caller to set.
 */
using PixelEngine;

namespace KungFuFight
{
    public class MediumSpacedCollection : RandomSpawnCollection
    {
        public MediumSpacedCollection()
        {
            // A mode not listed here leaves both values at 0.
            switch (KungFuGame.Instance.DifficultyMode)
            {
                case EDifficultyMode.Normal:
                    SpawnDeltaBase = 110 * PixGame.PixelScale;
                    SpawnDeltaVariance = 50 * PixGame.PixelScale;
                    break;
                case EDifficultyMode.Hard:
                    SpawnDeltaBase = 85 * PixGame.PixelScale;
                    SpawnDeltaVariance = 50 * PixGame.PixelScale;
                    break;
                // The base gap goes 110, 85 and then 75 scaled pixels as difficulty rises, with a
                // fixed variance of 50.
                case EDifficultyMode.Brutal:
                    SpawnDeltaBase = 75 * PixGame.PixelScale;
                    SpawnDeltaVariance = 50 * PixGame.PixelScale;
                    break;
            }
        }
    }
}
