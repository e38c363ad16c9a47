/*
 * Sets enabled on any 2D collider and returns that same collider, so calls can be chained.
 */
using UnityEngine;

namespace HyperCasualCore.Runtime.Extensions.ComponentExtensions
{
    public static class ComponentEnableExtensions
    {
        public static T SetColliderEnable<T>(this T collider, bool value) where T : Collider2D
        {
            collider.enabled = value;

            return collider;
        }
    }
}
