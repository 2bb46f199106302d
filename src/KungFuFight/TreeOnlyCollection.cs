/*
 * Spawns only cherry trees, at wide gaps of 100 scaled pixels plus a random share of a further
 * 100.
 */
using PixelEngine;

namespace KungFuFight
{
    public class TreeOnlyCollection : RandomSpawnCollection
    {
        public TreeOnlyCollection()
        {
            SpawnDeltaBase = 100 * PixGame.PixelScale;
            SpawnDeltaVariance = 100 * PixGame.PixelScale;
            SpawnPools = new RandomBucket<IPixObjectPool>(KungFuGame.WorldRandom)
                .Add(CherryTree.Pool, 2)
                ;
        }
    }
}
