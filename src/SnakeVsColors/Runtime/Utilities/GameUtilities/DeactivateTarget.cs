/*
 * Switches a GameObject off and reports whether it was active in the hierarchy beforehand; an
 * inactive target is left alone and yields false.
 */
using UnityEngine;

namespace SnakeVsColors.Runtime.Utilities.GameUtilities
{
    public static class DeactivateTarget
    {
        public static bool Perform( GameObject target )
        {
            if (!target.activeInHierarchy)
                return false;

            target.SetActive( false );
            return true;
        }
    }
}
