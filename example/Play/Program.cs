/*
 * Runs the game headless from a text script. It resets the engine host, applies GameHost's setup
 * and loads the first scene. It then reads stdin one line at a time and echoes each with "> ".
 * Each line becomes simulated frames, a tap, a drag, text entry, a back press, pause or resume, a
 * connectivity change or a screen dump. Blank lines and lines starting with # are skipped, and a
 * failing command prints its exception after "! " while the script continues. Only when the game
 * itself asked to quit is the final pause skipped; PlayerPrefs are saved in every case.
 */
using System;
using System.Globalization;
using System.Text;
using SnakeVsColors.Runtime.Component.SnakeComponents;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Play
{
    // The player: loads scene 0, then runs the device's input read from stdin, one command a line.
    public static class Program
    {
        /// <summary>
        /// Each drag is fed to the game as this many equal moves, one frame apart.
        /// </summary>
        private const int DragSteps = 5;
        /// <summary>
        /// Centre of the 1080 x 1920 screen set in GameHost; every tap and drag starts here
        /// whatever the target.
        /// </summary>
        private static readonly Vector2 Centre = new Vector2(540f, 960f);

        public static void Main()
        {
            EngineHost.Reset();
            GameHost.Setup();
            EngineHost.LoadFirstScene();

            string line;
            while (!EngineHost.QuitRequested && (line = Console.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0 || line.StartsWith("#"))
                {
                    continue;
                }
                Console.WriteLine("> " + line);
                try
                {
                    // At most three pieces: command, target name and the rest kept whole, so "drag
                    // Snake 360 0" gives drag, Snake and "360 0", and typed text keeps its spaces.
                    if (!Run(line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries)))
                    {
                        break;
                    }
                }
                catch (Exception e)
                {
                    Console.WriteLine("! " + e.GetType().Name + ": " + e.Message);
                }
            }
            if (EngineHost.QuitRequested)
            {
                Console.WriteLine("(the game called Application.Quit)");
            }
            else
            {
                // A player leaving the app sends it to the background first, as on a device.
                EngineHost.Pause();
            }
            PlayerPrefs.Save();
        }

        // False when the run ends.
        private static bool Run(string[] words)
        {
            switch (words[0])
            {
                // Seconds become frames at 60 per second, so "wait 1.5" runs 90 frames.
                case "wait": Frames((int)Math.Round(Number(words, 1) * 60f)); break;
                case "tap": Tap(Target(words)); break;
                case "drag": Drag(Target(words), words); break;
                // Without a third word the field is set to the empty string.
                case "type": Type(Target(words), words.Length > 2 ? words[2] : ""); break;
                // One frame after the press lets the game react before the next command.
                case "back": EngineHost.PressBack(); Frames(1); break;
                case "pause": EngineHost.Pause(); break;
                case "resume": EngineHost.Resume(); break;
                case "offline": EngineHost.Reachability = NetworkReachability.NotReachable; break;
                case "online": EngineHost.Reachability = NetworkReachability.ReachableViaLocalAreaNetwork; break;
                case "screen": ShowScreen(); break;
                case "quit": return false;
                default: throw new ArgumentException("unknown command: " + words[0]);
            }
            return true;
        }

        private static void Frames(int count)
        {
            // Stops early once the game has asked to quit, so no further frames run.
            for (var i = 0; i < count && !EngineHost.QuitRequested; i++)
            {
                EngineHost.RunFrame();
            }
        }

        private static float Number(string[] words, int index)
        {
            // Invariant culture makes "0.5" parse the same under any system locale.
            return float.Parse(words[index], CultureInfo.InvariantCulture);
        }

        private static GameObject Target(string[] words)
        {
            var name = words.Length > 1 ? words[1] : "";
            // Only active objects can be targets; a missing name aborts the command, and Main
            // prints the exception.
            var target = EngineHost.FindActive(name);
            if (target == null)
            {
                throw new ArgumentException("no active object named '" + name + "'");
            }
            return target;
        }

        public static void Tap(GameObject target)
        {
            EngineHost.PointerDown(target, Centre);
            Frames(1);
            // The frame after pointer down may destroy the target, and a destroyed object compares
            // equal to null under Unity's overloaded ==, so release and click are then skipped.
            if (target != null)
            {
                EngineHost.PointerUp(target, Centre);
                EngineHost.Click(target);
            }
            Frames(1);
        }

        private static void Drag(GameObject target, string[] words)
        {
            // words[2] holds everything after the name; it splits here into DX and an optional DY
            // in pixels.
            var rest = words.Length > 2 ? words[2].Split(' ', StringSplitOptions.RemoveEmptyEntries) : new string[0];
            if (rest.Length == 0)
            {
                throw new ArgumentException("usage: drag NAME DX [DY]");
            }
            var total = new Vector2(Number(rest, 0), rest.Length > 1 ? Number(rest, 1) : 0f);
            // "drag Snake 360" moves 72 px a frame for five frames, ending at (900, 960).
            var step = total / DragSteps;
            var position = Centre;
            EngineHost.PointerDown(target, position);
            Frames(1);
            // Stops early if a step destroyed the target.
            for (var i = 0; i < DragSteps && target != null; i++)
            {
                position += step;
                EngineHost.Drag(target, position, step);
                Frames(1);
            }
            if (target != null)
            {
                EngineHost.PointerUp(target, position);
            }
            Frames(1);
        }

        public static void Type(GameObject target, string text)
        {
            var field = target.GetComponent<InputField>();
            if (field == null)
            {
                throw new ArgumentException(target.name + " is not an input field");
            }
            field.text = text;
            // Setting text alone does not raise onEndEdit, so the event is invoked as if the user
            // had finished editing.
            field.onEndEdit.Invoke(text);
            Frames(1);
        }

        private static void ShowScreen()
        {
            var scenes = new StringBuilder("  scenes:");
            // Lists each loaded scene by name, additive ones included.
            for (var i = 0; i < SceneManager.sceneCount; i++)
            {
                scenes.Append(' ').Append(SceneManager.GetSceneAt(i).name);
            }
            Console.WriteLine(scenes);
            // FindObjectsOfType returns active objects only, so hidden panels are not printed.
            foreach (var text in UnityEngine.Object.FindObjectsOfType<Text>())
            {
                Console.WriteLine("  text " + text.name + " = \"" + text.text + "\"");
            }
            foreach (var field in UnityEngine.Object.FindObjectsOfType<InputField>())
            {
                Console.WriteLine("  field " + field.name + " = \"" + field.text + "\"");
            }
            var snake = Snake.Instance;
            if (snake != null)
            {
                var p = snake.transform.position;
                Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "  snake at ({0:0.00}, {1:0.00}), colour {2}, speed {3} ({4:0.0}/s), {5}",
                    p.x, p.y, snake.State.Name, snake.Speed, snake.VerticalSpeed, snake.Lifecycle));
            }
        }
    }
}
