/*
 * Spawns cherry trees and clouds with equal weight, at gaps of 50 scaled pixels plus up to 50
 * more, using WorldRandom.
 */
using PixelEngine;

namespace KungFuFight
{
    public class TreeCloudCollection : RandomSpawnCollection
    {
        public TreeCloudCollection()
        {
            SpawnDeltaBase = 50 * PixGame.PixelScale;
            SpawnDeltaVariance = 50 * PixGame.PixelScale;
            SpawnPools = new RandomBucket<IPixObjectPool>(KungFuGame.WorldRandom)
                .Add(CherryTree.Pool, 2)
                .Add(Cloud.Pool, 2)
                ;
        }
    }
}
