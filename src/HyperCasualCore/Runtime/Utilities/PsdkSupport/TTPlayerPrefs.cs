/*
 * Wraps Unity PlayerPrefs so that every setter saves to disk at once. Getters return the caller's
 * default when a key is absent. Bools are stored as ints: 1 for true, 0 for false. A DateTime is
 * stored as six underscore-joined numbers, and GetDateTime parses them back. On missing or
 * malformed text it falls back to the value passed in.
 */
using System;
using System.Linq;

using UnityEngine;

namespace HyperCasualCore.Runtime.Utilities.PsdkSupport
{
    public class TTPlayerPrefs

    {
        public static void SetInt(string name, int value)
        {
            PlayerPrefs.SetInt(name, value);
            // Saving after each write persists the value immediately, at the cost of one disk
            // write per setter call.
            PlayerPrefs.Save();
        }
        public static void SetFloat(string name, float value)
        {
            PlayerPrefs.SetFloat(name, value);
            PlayerPrefs.Save();
        }

        public static void SetBool(string name, bool value)
        {
            PlayerPrefs.SetInt(name, value ? 1 : 0);
            PlayerPrefs.Save();
        }

        public static void SetString(string name, string value)
        {
            PlayerPrefs.SetString(name, value);
            PlayerPrefs.Save();
        }
        public static void SetDateTime(string name, DateTime value)
        {
            string res = string.Empty;
            // The components are written without zero padding. Milliseconds and DateTimeKind are
            // dropped, so a read-back value is only accurate to the second.
            res += value.Year + "_" + value.Month + "_" + value.Day + "_" + value.Hour + "_" + value.Minute + "_" + value.Second;
            PlayerPrefs.SetString(name, res);
            PlayerPrefs.Save();
        }


        public static int GetInt(string name, int defaultValue = 0)
        {
            return PlayerPrefs.GetInt(name, defaultValue);
        }

        public static float GetFloat(string name, float defaultValue = 0)
        {
            return PlayerPrefs.GetFloat(name, defaultValue);
        }
        public static bool GetBool(string name, bool defaultValue = false)
        {
            // Any nonzero stored int reads as true. The default goes through the same 1/0
            // encoding.
            return PlayerPrefs.GetInt(name, defaultValue ? 1 : 0) != 0;
        }

        public static string GetString(string name, string defaultValue = "")
        {
            return PlayerPrefs.GetString(name, defaultValue);
        }

        /// <summary>
        /// value is the fallback returned whenever the stored text cannot be turned into a
        /// DateTime.
        /// </summary>
        public static DateTime GetDateTime(string name, DateTime value)
        {
            string inString = PlayerPrefs.GetString(name, string.Empty);
            // A missing key yields an empty string, which splits into one element and fails the
            // length check.
            string[] datetime = inString.Split('_');
            if (datetime.Length != 6)
            {
                return value;
            }
            try
            {
                // int.Parse throws on non-numeric parts, and the DateTime constructor throws on
                // out-of-range parts such as month 13. Both are caught below.
                var arr = datetime.Select(int.Parse).ToArray();
                return new DateTime(arr[0], arr[1], arr[2], arr[3], arr[4], arr[5]);
            }
            catch (Exception ex)
            {
                Debug.Log("TTPlayerPrefs GetDateTime Found illegalString: [" + inString + "] ex=" + ex.Message);
            }
            return value;
        }


        public static void DeleteAll()
        {
            PlayerPrefs.DeleteAll();
        }
    }
}
