/*
 * Creates an empty named GameObject at the scene root and returns its Transform.
 */
using UnityEngine;

namespace HyperCasualCore.Runtime.Utilities.EntityUtilities
{
    public static class GenerateTransform
    {
        public static Transform Perform(string name)
        {
            return GenerateEntity.Perform(name).transform;
        }
    }
}
