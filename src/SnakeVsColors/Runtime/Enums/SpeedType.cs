/*
 * Three speed values, with Normal first and so the default zero.
 */
namespace SnakeVsColors.Runtime.Enums
{
    public enum SpeedType
    {
        Normal,
        Fast,
        Slow
    }
}
