using System.Collections.Generic;
using PixelEngine;
using Microsoft.Xna.Framework;
using Sce.PlayStation.Core.Graphics;

namespace KungFuFight
{
    /// <summary>
    /// Spawns entities from its SpawnCollections as the camera reaches them, plus FixedEntities at
    /// set X offsets from the room start.
    /// </summary>
    public class StandardRoom : Room
    {
        #region Fields

        List<SpawnCollection> spawnCollections = new List<SpawnCollection>();

        List<FixedRoomEntity> fixedEntities = new List<FixedRoomEntity>();
        /// <summary>
        /// The index of the next fixed entity to spawn
        /// </summary>
        int fixedEntityPos;

        /// <summary>
        /// Used when spawning with fixed positions to prevent them from
        /// overlapping with the current spawn listing
        /// </summary>
        float minSpawnPos;

        #region Wall Backdrop Fields

        /// <summary>
        /// The X at which to begin spawning Random SpawnCollection items
        /// This is intended to signal the "end" of the room
        /// </summary>
        int startSpawn;

        /// <summary>
        /// The X at which to stop spawning Random SpawnCollection items
        /// This is intended to signal the beginning of the next room.
        /// </summary>
        int endSpawn;

        #endregion

        #endregion

        #region Properties

        public List<SpawnCollection> SpawnCollections
        {
            get { return spawnCollections; }
            set { spawnCollections = value; }
        }

        public List<FixedRoomEntity> FixedEntities
        {
            get { return fixedEntities; }
            set { fixedEntities = value; }
        }

        #region Wall Backdrop Properties

        /// <summary>
        /// The X at which to begin spawning Random SpawnCollection items
        /// This is intended to signal the "end" of the room.
        /// This is set after Initialize is called.
        /// </summary>
        public int StartSpawn
        {
            get { return startSpawn; }
            set { startSpawn = value; }
        }
        /// <summary>
        /// The X at which to stop spawning Random SpawnCollection items
        /// This is intended to signal the beginning of the next room.
        /// This is set after Initialize is called.
        /// </summary>
        public int EndSpawn
        {
            get { return endSpawn; }
            set { endSpawn = value; }
        }

        #endregion

        #endregion

        /// <summary>
        /// This room type randomly generates entities based on the weighted probability of the random
        /// buckets you give it. It also allows for a certain number of entities to be spawned in
        /// fixed positions in the room.
        /// </summary>
        public StandardRoom()
        {
            
        }        

        /// <summary>
        /// Initialize this room for a run through.  DOES NOT CONSTRUCT UP THE WHOLE PIECE.
        /// We move walls back and forth, you know (0_o).
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();

            // Default keeps random spawns 100 scaled pixels clear of the room start; a start image
            // instead reserves its full width, and a front image can only widen that.
            startSpawn = startX + PixGame.PixelScale * 100;
            if( BackdropStartImage != null ) startSpawn = startX + BackdropStartImage.Width;
            if( BackdropStartFrontImage != null ) startSpawn = System.Math.Max(startSpawn, startX + BackdropStartFrontImage.Width);

            int endOffset = 0;
            if( BackdropEndImage != null ) endOffset = BackdropEndImage.Width;
            if( BackdropEndFrontImage != null ) endOffset = System.Math.Max(endOffset, BackdropEndFrontImage.Width);

            // Random spawning stops before the widest end image, so with width 192 and a 96-wide
            // end image spawning ends at startX + 96.
            endSpawn = startX + width - endOffset;

            foreach( SpawnCollection sc in spawnCollections )
            {
                sc.Initialize(this);
            }

            // Both counters reset so a reused room instance spawns its fixed entities again from
            // the first one.
            fixedEntityPos = 0;
            minSpawnPos = 0f;
        }

        public override void Update()
        {
            base.Update();

	#region Test
           // Act something like a wall
            if (!active)
                return;

            // Fixed entities must be listed in ascending XOffset; the loop stops at the first one
            // still off screen to the right.
            while (fixedEntityPos < fixedEntities.Count && (PixGame.Instance.CameraX + PixGame.Instance.ScreenWidth) >= (startX + fixedEntities[fixedEntityPos].XOffset))
            {
                PixEntity fixedEntity = fixedEntities[fixedEntityPos].Pool.ObtainPixObject() as PixEntity;
                fixedEntity.X = startX + fixedEntities[fixedEntityPos].XOffset;
                // A zero Y or Depth means unset, so the pooled entity keeps its own value; an
                // exact 0 cannot be requested this way.
                if (fixedEntities[fixedEntityPos].Y != 0f)
                {
                    fixedEntity.Y = fixedEntities[fixedEntityPos].Y;
                }
                if (fixedEntities[fixedEntityPos].Depth != 0f)
                {
                    fixedEntity.Depth = fixedEntities[fixedEntityPos].Depth;
                }
                PixGame.Instance.AddObject(fixedEntity);

                // These should start a culling boundary
                minSpawnPos = fixedEntity.X + PixGame.PixelScale * 150;
                fixedEntityPos++;
            }

            foreach (SpawnCollection collection in spawnCollections)
            {
                // Each collection is told the leftmost X it may use, and after a spawn the next
                // collection starts past that entity's right edge.
                collection.PushNextSpawn((int)minSpawnPos);
                PixEntity newEnt = collection.Update() as PixEntity;
                if (newEnt != null)
                {
                    // Room objects are chained into one doubly linked list in spawn order, each
                    // new object pointing back to the previous.
                    if (newEnt is IRoomObject)
                    {
                        (newEnt as IRoomObject).SetRoom(this);
                        (newEnt as IRoomObject).NextObject = null;
                        (newEnt as IRoomObject).PreviousObject = lastObject;
                        if (lastObject != null)
                            lastObject.NextObject = newEnt as IRoomObject;
                        lastObject = newEnt as IRoomObject;
                    }

                    PixGame.Instance.AddObject(newEnt);
                    minSpawnPos = newEnt.X + newEnt.Width;
                }
            }
	#endregion
        }

        /// <summary>
        /// Static, so the chain runs across all rooms and the first object of a room links back to
        /// the last object of the previous one.
        /// </summary>
        static IRoomObject lastObject = null;
    }
}
