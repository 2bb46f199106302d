/*
 * Spawns objects at random spacing along a room, between its StartSpawn and EndSpawn. Subclasses
 * set the base gap, the variance and SpawnPools before Initialize. Whenever the screen's right
 * edge reaches the next spawn point, Update takes an object from a pool chosen by weight, places
 * it at that X and moves the point on. Initialize needs the room and uses KungFuGame.WorldRandom.
 */
using PixelEngine;

namespace KungFuFight
{
    public class RandomSpawnCollection : SpawnCollection
    {
        private int spawnDeltaBase = 0;
        private int spawnDeltaVariance = 0;
        private int nextSpawn = 0;
        private int maxSpawn = 0;
        private RandomBucket<IPixObjectPool> spawnPools;

        public RandomBucket<IPixObjectPool> SpawnPools { get { return spawnPools;  } set { spawnPools = value; } }
        public int SpawnDeltaBase { get { return spawnDeltaBase;  } set { spawnDeltaBase = value; } }
        public int SpawnDeltaVariance { get { return spawnDeltaVariance;  } set { spawnDeltaVariance = value; } }
        public int MaxSpawn { get { return maxSpawn;  } set { maxSpawn = value; } }
        public int NextSpawn { get { return nextSpawn;  } set { nextSpawn = value; } }


        public override void Initialize(StandardRoom room)
        {
            base.Initialize(room);
            // The first spawn is half a base gap plus a random share of the variance. With
            // StartSpawn 1000, base 100, variance 50 and a draw of 0.5, it lands at 1000 + 50 + 25
            // = 1075.
            nextSpawn = room.StartSpawn +  spawnDeltaBase / 2 + (int)(KungFuGame.WorldRandom.Next() * spawnDeltaVariance);
            maxSpawn = room.EndSpawn;
        }

        public override PixCollidableObject Update()
        {
            // At most one object is spawned per call, and nothing is spawned once the right edge
            // reaches maxSpawn.
            if (KungFuGame.Instance.CameraX + PixGame.Instance.ScreenWidth >= nextSpawn &&
                KungFuGame.Instance.CameraX + PixGame.Instance.ScreenWidth < maxSpawn)
            {
                PixCollidableObject pixObj = Spawn();
                // Only X is set here; the object's own setup decides Y.
                pixObj.X = nextSpawn;
                // Each later gap is a full base gap plus a random share of the variance.
                nextSpawn += spawnDeltaBase + (int)(KungFuGame.WorldRandom.Next() * spawnDeltaVariance);
                return pixObj;
            }
            else
                return null;
        }

        /// <summary>
        /// The next spawn point can only move forward, so a smaller pos has no effect.
        /// </summary>
        public override void PushNextSpawn(int pos)
        {
            if (pos > nextSpawn)
                nextSpawn = pos;
        }

        PixCollidableObject Spawn()
        {
            return spawnPools.Choose().ObtainPixObject() as PixCollidableObject;
        }
    }
}
