/*
 * Returns -1 or 1 with about even odds by comparing a float drawn from 0 to 100 against 50.
 */
using UnityEngine;

namespace SnakeVsColors.Runtime.Utilities.MathUtilities
{
    public static class GenerateRandomDirection
    {
        public static float Perform()
        {
            var random = UnityEngine.Random.Range( 0f, 100f );

            if (random < 50f)
                return -1;

            return 1;
        }
    }
}
