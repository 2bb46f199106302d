/*
 * Spawns at regular steps of SpawnInterval, starting StartX past either the room's StartSpawn or,
 * with IgnoreStartSpawn, its StartX. Each point is jittered by DeltaX through RandomBracket. When
 * the screen's right edge reaches a point, Update may take an object from PoolBucket, set its X
 * and, when YOffset is non-zero, a Y jittered by DeltaY. A point skipped by SpawnBucket returns
 * null. Unlike RandomSpawnCollection there is no end bound.
 */
using System;
using PixelEngine;

namespace KungFuFight
{
    public class SpacedSpawnCollection : SpawnCollection
    {
        private RoomPoolBucket poolBucket;
        private int startX;
        private int spawnInterval;

        private int yOffset = 0;
        private int deltaY = 0;
        private int deltaX = 0;
        private RandomBucket<bool> spawnBucket = null;
        
        /// <summary>
        /// The un-jittered position is kept apart from the jittered one, so the jitter never adds
        /// up from one step to the next.
        /// </summary>
        private int nextSpawnAbs;
        private int nextSpawn;
        private bool ignoreStartSpawn = false;

        public RoomPoolBucket PoolBucket { get { return poolBucket;  } set { poolBucket = value; } }
        public int StartX { get { return startX;  } set { startX = value; } }
        public int SpawnInterval { get { return spawnInterval;  } set { spawnInterval = value; } }
        public bool IgnoreStartSpawn { get { return ignoreStartSpawn;  } set { ignoreStartSpawn = value; } }
        public int YOffset { get { return yOffset;  } set { yOffset = value; } }
        public int DeltaY { get { return deltaY;  } set { deltaY = value; } }
        public int DeltaX { get { return deltaX;  } set { deltaX = value; } }
        public RandomBucket<bool> SpawnBucket { get { return spawnBucket; } set { spawnBucket = value; } }

        public override void Initialize(StandardRoom room)
        {
            base.Initialize(room);
            nextSpawnAbs = ignoreStartSpawn ? room.StartX + startX : room.StartSpawn + startX;
            GetNextSpawn();
        }

        private void GetNextSpawn()
        {
            nextSpawn = (int)PixGameBase.Random.RandomBracket(nextSpawnAbs, deltaX);
        }

        public override PixCollidableObject Update()
        {
            if (KungFuGame.Instance.CameraX + PixGame.Instance.ScreenWidth >= nextSpawn)
            {
                PixCollidableObject pixObj = null;
                // A null SpawnBucket makes every point spawn.
                if (spawnBucket == null || spawnBucket.Choose())
                {
                    pixObj = poolBucket.Choose().ObtainPixObject() as PixCollidableObject;
                    pixObj.X = nextSpawn;
                    // A YOffset of 0 leaves the object's own Y unchanged.
                    if (yOffset != 0)
                        pixObj.Y = PixGameBase.Random.RandomBracket(yOffset, deltaY);
                }
                // The position advances even when the point was skipped, so the spacing stays
                // regular.
                nextSpawnAbs += spawnInterval;
                GetNextSpawn();
                return pixObj; 
            }
            else
                return null;
        }
    }
}
