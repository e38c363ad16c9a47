using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Play;
using SnakeVsColors.Runtime.Component.SnakeComponents;
using SnakeVsColors.Runtime.Utilities.GameUtilities;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    // Each test starts as a fresh launch: new PlayerPrefs file, new engine state, the game's statics as at start-up,
    // the example host's build list, scenes and prefab, and stdout captured.
    public abstract class GameTest : IDisposable
    {
        private static readonly Dictionary<FieldInfo, object> StartValues = typeof(Snake).Assembly.GetTypes()
            .Where(t => !t.IsGenericTypeDefinition)
            .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
            .Where(f => !f.IsLiteral && !f.IsInitOnly)
            .ToDictionary(f => f, f => f.GetValue(null));

        private readonly TextWriter console = Console.Out;
        protected readonly StringWriter Output = new StringWriter();
        protected readonly string PrefsFile = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".json");

        protected GameTest()
        {
            Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", PrefsFile);
            Console.SetOut(Output);
            Fresh();
        }

        private static void Fresh()
        {
            foreach (var pair in StartValues)
            {
                pair.Key.SetValue(null, pair.Value);
            }
            EngineHost.Reset();
            GameHost.Setup();
        }

        // Quits (saving the prefs) and launches again with the same prefs; Printed then holds the new launch only.
        protected void Relaunch()
        {
            PlayerPrefs.Save();
            Output.GetStringBuilder().Clear();
            Fresh();
            Launch();
        }

        public void Dispose()
        {
            Console.SetOut(console);
            File.Delete(PrefsFile);
        }

        // Launches to the main menu and waits until the SDK is ready.
        protected void Launch()
        {
            EngineHost.LoadFirstScene();
            Run(1f);
        }

        protected static void Run(float seconds) => EngineHost.RunSeconds(seconds);

        protected static GameObject Find(string name)
        {
            var found = EngineHost.FindActive(name);
            Assert.True(found != null, "no active object " + name);
            return found;
        }

        protected static void Tap(string name) => Program.Tap(Find(name));

        protected static void Type(string name, string text) => Program.Type(Find(name), text);

        // A live player built from the example's prefab, with the game's data loaded.
        protected static Snake SpawnSnake()
        {
            InitializeCommonData.Perform();
            return Object.Instantiate(Resources.Load<GameObject>("Players/DefaultPlayer")).GetComponentInChildren<Snake>();
        }

        // Drags on the touch area by dx pixels: +360 keeps the snake at x = 3, clear of the example levels' killers.
        protected static void Steer(float dx)
        {
            var area = Find("TouchArea");
            var at = new Vector2(540f, 960f);
            EngineHost.PointerDown(area, at);
            EngineHost.RunFrame();
            EngineHost.Drag(area, at + new Vector2(dx, 0f), new Vector2(dx, 0f));
            EngineHost.RunFrame();
            EngineHost.PointerUp(area, at);
            EngineHost.RunFrame();
        }

        protected static string Text(string name) => Find(name).GetComponent<UnityEngine.UI.Text>().text;

        protected static void Back()
        {
            EngineHost.PressBack();
            EngineHost.RunFrame();
        }

        protected static bool SceneLoaded(string name)
        {
            for (var i = 0; i < UnityEngine.SceneManagement.SceneManager.sceneCount; i++)
            {
                if (UnityEngine.SceneManagement.SceneManager.GetSceneAt(i).name == name)
                {
                    return true;
                }
            }
            return false;
        }

        protected string Printed => Output.ToString();
    }
}
