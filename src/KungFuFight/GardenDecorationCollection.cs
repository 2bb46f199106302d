/*
 * Spawns garden scenery at gaps of 50 scaled pixels plus random variance. Clouds carry weight 4
 * against 1 each for tree, shrub and cat tails, so on average four spawns in seven are clouds.
 */
using PixelEngine;

namespace KungFuFight
{
    public class GardenDecorationCollection : RandomSpawnCollection
    {
        public GardenDecorationCollection()
        {
            SpawnDeltaBase = 50 * PixGame.PixelScale;
            SpawnDeltaVariance = 50 * PixGame.PixelScale;
            SpawnPools = new RoomPoolBucket().Add(GardenTree.Pool, 1).Add(GardenShrub.Pool, 1).Add(CatTails.Pool, 1).Add(Cloud.Pool, 4);
        }
    }
}
