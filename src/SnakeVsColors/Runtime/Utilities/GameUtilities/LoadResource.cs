/*
 * Loads an asset of type T from a Resources path and logs each attempt; a failed load logs a
 * warning and returns null rather than throwing.
 */
using HyperCasualCore.Logging;
using UnityEngine;

namespace SnakeVsColors.Runtime.Utilities.GameUtilities
{
    public static class LoadResource
    {
        public static T Perform<T>( string path ) where T : Object
        {
            Log.Message( "Loading Resource::{0}", path );
            var resource = Resources.Load<T>( path );

            if (resource == null)
                Log.Warning( "Loading Resouce Failed::{0}", path );

            return resource;
        }
    }
}
