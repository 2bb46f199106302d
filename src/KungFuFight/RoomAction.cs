/*
 * Delegate type for a callback that is given a Room to act on.
 */
namespace KungFuFight
{
    public delegate void RoomAction(Room room);
}
