/*
 * Three difficulty levels, numbered 0, 1 and 2 in order.
 */
namespace KungFuFight
{
    public enum EDifficultyMode
    {
        Normal = 0,
        Hard = 1,
        Brutal= 2
    }
}
