/*
 * Two start kinds: New is zero and AfterRevive is one.
 */
namespace SnakeVsColors.Runtime.Enums
{
    public enum MissionStartType
    {
        New = 0,
        AfterRevive = 1
    }
}
