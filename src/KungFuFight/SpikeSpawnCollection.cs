/*
 * Spawns floor or wall spikes with equal weight, every 48 scaled pixels starting 96 past
 * StartSpawn. Whether each point spawns depends on difficulty: 1 in 3 on Normal, 2 in 3 on Hard
 * and 4 in 5 on Brutal.
 */
using System;
using PixelEngine;

namespace KungFuFight
{
    public class SpikeSpawnCollection : SpacedSpawnCollection
    {
        public SpikeSpawnCollection()
        {
            PoolBucket = new RoomPoolBucket().Add(SpikesFloor.Pool, 1).Add(SpikesWall.Pool, 1);
            StartX = PixGame.PixelScale * 96;
            // A mode not listed here leaves SpawnInterval at 0 and SpawnBucket null.
            switch (KungFuGame.Instance.DifficultyMode)
            {
                case EDifficultyMode.Normal:
                    SpawnInterval = PixGame.PixelScale * 48;
                    SpawnBucket = new RandomBucket<bool>(PixGameBase.Random).Add(true, 1).Add(false, 2);
                    break;
                case EDifficultyMode.Hard:
                    SpawnInterval = PixGame.PixelScale * 48;
                    SpawnBucket = new RandomBucket<bool>(PixGameBase.Random).Add(true, 2).Add(false, 1);
                    break;
                case EDifficultyMode.Brutal:
                    SpawnInterval = PixGame.PixelScale * 48;
                    SpawnBucket = new RandomBucket<bool>(PixGameBase.Random).Add(true, 4).Add(false, 1);
                    break;
            }
        }
    }
}
