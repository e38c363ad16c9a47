/*
 * Thin wrappers that build a string with string.Format and pass it to Unity's Debug log at
 * message, warning or error level.
 */
using UnityEngine;

namespace HyperCasualCore.Logging
{
    public static class Log
    {
        public static void Message(string format, params object[] args)
        {
            Debug.Log(string.Format(format, args));
        }

        public static void Warning(string format, params object[] args)
        {
            Debug.LogWarning(string.Format(format, args));
        }

        public static void Error(string format, params object[] args)
        {
            Debug.LogError(string.Format(format, args));
        }
    }
}
