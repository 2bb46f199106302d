/*
 * Value record holding an X offset, a Y position, a depth and an object pool.
 */
using PixelEngine;

namespace KungFuFight
{
    public struct FixedRoomEntity
    {
        public float XOffset;
        public float Y;
        public float Depth;
        public IPixObjectPool Pool;
    }     
}
