/*
 * Sets the base gap and the random extra gap of RandomSpawnCollection from the difficulty mode,
 * with shorter gaps on harder modes. The spawn pools are left for the caller to set.
 */
using PixelEngine;

namespace KungFuFight
{
    public class CloselySpacedCollection : RandomSpawnCollection
    {
        public CloselySpacedCollection()
        {
            // A mode not listed here leaves both values at 0.
            switch (KungFuGame.Instance.DifficultyMode)
            {
                case EDifficultyMode.Normal:
                    SpawnDeltaBase = 90 * PixGame.PixelScale;
                    SpawnDeltaVariance = 50 * PixGame.PixelScale;
                    break;
                // Hard shortens the base gap from 90 to 50 scaled pixels, and Brutal also halves
                // the variance to 25.
                case EDifficultyMode.Hard:
                    SpawnDeltaBase = 50 * PixGame.PixelScale;
                    SpawnDeltaVariance = 50 * PixGame.PixelScale;
                    break;
                case EDifficultyMode.Brutal:
                    SpawnDeltaBase = 50 * PixGame.PixelScale;
                    SpawnDeltaVariance = 25 * PixGame.PixelScale;
                    break;
            }
        }
    }
}
