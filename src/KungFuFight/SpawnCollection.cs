/*
 * The base room spawner, which does nothing: Initialize and PushNextSpawn are empty, and Update
 * returns null, meaning nothing was spawned. Subclasses override these.
 */
using PixelEngine;

namespace KungFuFight
{
    public class SpawnCollection
    {
        public virtual void Initialize(StandardRoom room)
        {
            
        }

        public virtual PixCollidableObject Update()
        {
            return null;
        }

        public virtual void PushNextSpawn(int pos)
        {

        }
    
    }
}
