/*
 * Three snake states, with Alive first and so the default zero.
 */
namespace SnakeVsColors.Runtime.Enums
{
    public enum SnakeLifecycle
    {
        Alive,
        Dead,
        Sleeping
    }
}
