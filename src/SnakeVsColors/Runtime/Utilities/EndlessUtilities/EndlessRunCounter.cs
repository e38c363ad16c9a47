/*
 * Keeps two persistent counters for endless runs in PlayerPrefs, one under RunKey and one under
 * NewKey. Both increment methods do nothing unless the current LevelDriver is in Endless mode.
 * They share IncrementCount, which reads the stored value and writes it back plus one.
 */
using SnakeVsColors.Runtime.Components.SystemComponents;
using SnakeVsColors.Runtime.Enums;
using UnityEngine;

namespace SnakeVsColors.Runtime.Utilities.EndlessUtilities
{
    public static class EndlessRunCounter
    {
        public const string RunKey = "endless_run";
        public const string NewKey = "endless_new";

        public static int GetRunCount()
        {
            // GetInt returns 0 for a key that was never set, so a player with no endless runs
            // reads zero from either getter.
            return PlayerPrefs.GetInt(RunKey);
        }

        public static int GetNewCount()
        {
            return PlayerPrefs.GetInt(NewKey);
        }

        public static void IncrementNewCount()
        {
            if (LevelDriver.Instance.Type == LevelType.Endless)
                IncrementCount(NewKey);
        }

        public static void IncrementRunCount()
        {
            if (LevelDriver.Instance.Type == LevelType.Endless)
                IncrementCount(RunKey);
        }

        static void IncrementCount(string key)
        {
            if (!PlayerPrefs.HasKey(key))
                PlayerPrefs.SetInt(key, 0);

            var count = PlayerPrefs.GetInt(key);
            PlayerPrefs.SetInt(key, count + 1);
        }
    }
}
