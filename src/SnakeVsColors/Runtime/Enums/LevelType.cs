/*
 * Two level kinds: Finite is zero and Endless is one.
 */
namespace SnakeVsColors.Runtime.Enums
{
    public enum LevelType
    {
        Finite = 0,
        Endless = 1
    }
}
