/*
 * OFF is zero and so the default value; ON is one.
 */
namespace HyperCasualCore.Runtime.Enums
{
    public enum BooleanFlag
    {
        OFF = 0,
        ON
    }
}
