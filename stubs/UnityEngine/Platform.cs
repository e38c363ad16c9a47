// Stand-in for the Unity engine (headless, for running the game's scripts here): Time, Input, Debug, Application, Screen, LayerMask, PlayerPrefs and the script attributes.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        /// <summary>
        /// Fixed at 0.02 and read-only, while Unity has the same default but lets scripts set
        /// fixedDeltaTime.
        /// </summary>
        public static float fixedDeltaTime => 0.02f;
        public static float timeScale { get; set; } = 1f;
    }

    public enum KeyCode
    {
        None = 0,
        Escape = 27
    }

    public static class Input
    {
        public static bool multiTouchEnabled { get; set; } = true;

        /// <summary>
        /// Escape is the only key that can report true, and every other key gives false, while
        /// Unity reads the real keyboard.
        /// </summary>
        public static bool GetKeyDown(KeyCode key) => key == KeyCode.Escape && EngineCore.backDown;
    }

    public static class Debug
    {
        public static bool isDebugBuild => EngineHost.DebugBuild;

        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public enum NetworkReachability
    {
        NotReachable = 0,
        ReachableViaCarrierDataNetwork = 1,
        ReachableViaLocalAreaNetwork = 2
    }

    public static class Application
    {
        public static int targetFrameRate { get; set; } = -1;
        public static NetworkReachability internetReachability => EngineHost.Reachability;

        public static void Quit()
        {
            EngineHost.quit = true;
            PlayerPrefs.Save();
        }
    }

    public static class Screen
    {
        public static int width => EngineHost.ScreenWidth;
        public static int height => EngineHost.ScreenHeight;
    }

    public struct LayerMask
    {
        static readonly string[] BuiltIn = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI" };

        public static int NameToLayer(string layerName)
        {
            int i = Array.IndexOf(BuiltIn, layerName);
            if (i >= 0 || layerName == null)
                return i;
            i = EngineHost.layers.IndexOf(layerName);
            return i < 0 ? -1 : 8 + i;
        }
    }

    // Kept in memory; read from and written to the JSON file named by PLAYERPREFS_FILE.
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        static string file;

        static PlayerPrefs() => Load();

        internal static void Load()
        {
            file = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE");
            file = string.IsNullOrEmpty(file) ? "playerprefs.json" : file;
            values.Clear();
            if (!File.Exists(file))
                return;
            foreach (var p in JObject.Parse(File.ReadAllText(file)).Properties())
            {
                values[p.Name] = p.Value.Type == JTokenType.Integer ? (int)p.Value
                    : p.Value.Type == JTokenType.Float ? (float)p.Value : (object)(string)p.Value;
            }
        }

        public static void Save()
        {
            var json = new JObject();
            foreach (var pair in values)
                json[pair.Key] = JToken.FromObject(pair.Value);
            File.WriteAllText(file, json.ToString());
        }

        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => values.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
        public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static void SetInt(string key, int value) => values[key] = value;
        public static void SetFloat(string key, float value) => values[key] = value;
        public static void SetString(string key, string value) => values[key] = value;
        public static bool HasKey(string key) => values.ContainsKey(key);

        public static void DeleteAll() => values.Clear();
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute
    {
        /// <summary>
        /// The header text is dropped, while Unity keeps it in the attribute's header field.
        /// </summary>
        public HeaderAttribute(string header)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute
    {
    }
}
