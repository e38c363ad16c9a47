/*
 * Two values, with Local as the default zero and Global as one.
 */
namespace HyperCasualCore.Runtime.Enums
{
    public enum ObjectSpace
    {
        Local,
        Global
    }
}
