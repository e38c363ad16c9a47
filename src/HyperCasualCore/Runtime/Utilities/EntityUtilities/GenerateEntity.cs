/*
 * Creates an empty named GameObject, parents it under parent, or leaves it at the scene root when
 * parent is null, and places it at the parent's origin.
 */
using UnityEngine;

namespace HyperCasualCore.Runtime.Utilities.EntityUtilities
{
    public static class GenerateEntity
    {
        public static GameObject Perform(string name, Transform parent = null)
        {
            var entity = new GameObject(name);
            entity.transform.parent = parent;
            entity.transform.localPosition = Vector3.zero;

            return entity;
        }
    }
}
