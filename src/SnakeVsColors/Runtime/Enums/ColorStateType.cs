/*
 * Four color states, with White first and so the default zero.
 */
namespace SnakeVsColors.Runtime.Enums
{
    public enum ColorStateType
    {
        White,
        Red,
        Green,
        Blue
    }
}
