/*
 * Two values, with PerSpawner as the default zero and PerParticle as one.
 */
namespace SnakeVsColors.Runtime.Enums
{
    public enum SpawnerRandomType
    {
        PerSpawner,
        PerParticle
    }
}
