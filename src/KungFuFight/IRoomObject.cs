/*
 * Contract for objects kept in a room: links to neighbouring objects, high and low blocking flags,
 * and room assignment.
 */
namespace KungFuFight
{
    public interface IRoomObject
    {
        IRoomObject PreviousObject { get; set; }
        IRoomObject NextObject { get; set; }
        bool BlocksHigh { get; }
        bool BlocksLow { get; }
        void SetRoom(Room room);
    }
}
