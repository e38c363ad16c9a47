// Stand-in for the Unity engine (headless, for running the game's scripts here): the frame loop, lifecycle messages, coroutines, destruction and scene loading.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    internal sealed class SceneData
    {
        internal string name;
        internal bool loaded;
    }

    internal static class EngineCore
    {
        internal const double Epsilon = 1e-6;
        /// <summary>
        /// Every RunFrame advances deltaTime, unscaledDeltaTime and the real clock by exactly this
        /// step, whatever Application.targetFrameRate or wall time is. In Unity these values come
        /// from the measured length of each frame.
        /// </summary>
        const float Frame = 1f / 60f;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<SceneData> scenes = new List<SceneData>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> routines = new List<Coroutine>();
        static readonly List<(Object obj, double due)> doomed = new List<(Object, double)>();
        static readonly List<(string name, LoadSceneMode mode)> loads = new List<(string, LoadSceneMode)>();
        static readonly Dictionary<(Type, string), Action<MonoBehaviour, object>> methods = new Dictionary<(Type, string), Action<MonoBehaviour, object>>();
        static readonly string[] BuiltInTags = { "Untagged", "Respawn", "Finish", "EditorOnly", "MainCamera", "Player", "GameController" };
        static SceneData active, ddol, building;
        internal static int prefabDepth, frame;
        internal static double clock, realClock, fixedClock;
        internal static bool backDown, backPending;

        // Everything is dropped without messages; old references then compare equal to null.
        internal static void Reset()
        {
            var assets = EngineHost.prefabs.Values.SelectMany(p => p.GetComponentsInChildren<Transform>(true)).Select(t => t.gameObject);
            foreach (var g in objects.Concat(assets))
            {
                g.destroyed = true;
                g.components.ForEach(c => c.destroyed = true);
            }
            Resources.loaded.Values.ToList().ForEach(o => o.destroyed = true);
            Resources.loaded.Clear();
            objects.Clear();
            scenes.Clear();
            behaviours.Clear();
            routines.Clear();
            doomed.Clear();
            loads.Clear();
            active = ddol = building = null;
            prefabDepth = frame = 0;
            clock = realClock = fixedClock = 0;
            backDown = backPending = false;
            Time.deltaTime = Time.unscaledDeltaTime = 0f;
            Time.timeScale = 1f;
            Input.multiTouchEnabled = true;
            Application.targetFrameRate = -1;
            SceneManager.Clear();
        }

        // Where a new object goes: nowhere while a prefab is built (an asset), else the scene being built, else the active scene.
        internal static SceneData Target
        {
            get
            {
                if (prefabDepth > 0)
                    return null;
                if (building == null && active == null)
                    scenes.Add(active = new SceneData { name = "Untitled", loaded = true });
                return building ?? active;
            }
        }

        internal static bool Live(GameObject g) => !g.destroyed && g.Scn?.loaded == true;

        // Active in the hierarchy of a loaded scene: what gets messages and what Find* see.
        internal static bool InPlay(GameObject g) => g.activeInHierarchy && Live(g);

        internal static string CheckTag(string tag)
        {
            if (Array.IndexOf(BuiltInTags, tag) < 0 && !EngineHost.tags.Contains(tag))
                throw new UnityException("Tag: " + tag + " is not defined.");
            return tag;
        }

        // Messages are found by name, private ones of base classes included; looked up once per script type.
        static Action<MonoBehaviour, object> Method(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out var call))
                return call;
            MethodInfo m = null;
            for (var t = type; m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
            if (m != null)
                call = m.GetParameters().Length == 0 ? (b, arg) => m.Invoke(b, null) : (b, arg) => m.Invoke(b, new[] { arg });
            return methods[(type, name)] = call;
        }

        // Like Unity, an exception in a script is logged and the engine goes on.
        internal static void Safe(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Debug.LogError((e is TargetInvocationException ? e.InnerException : e).ToString());
            }
        }

        internal static void Call(MonoBehaviour b, string name, object arg = null)
        {
            var call = Method(b.GetType(), name);
            if (call != null)
                Safe(() => call(b, arg));
        }

        // Awake (once) then OnEnable, per component, for those active in the hierarchy; none while a scene is built.
        static void Wake(IEnumerable<MonoBehaviour> list)
        {
            if (building != null)
                return;
            foreach (var b in list.ToArray())
            {
                if (b.destroyed || !InPlay(b.go))
                    continue;
                if (!b.awoken)
                {
                    b.awoken = true;
                    Call(b, "Awake");
                }
                if (b.on && !b.onEnabled && !b.destroyed && b.go.activeInHierarchy)
                {
                    b.onEnabled = true;
                    Call(b, "OnEnable");
                }
            }
        }

        static void Disable(MonoBehaviour b)
        {
            StopCoroutines(b);
            if (b.onEnabled)
            {
                b.onEnabled = false;
                Call(b, "OnDisable");
            }
        }

        // After SetActive or a new parent: the whole hierarchy has its new state before any message.
        internal static void ActiveChanged(GameObject g, bool was)
        {
            if (!Live(g) || was == g.activeInHierarchy)
                return;
            var list = g.GetComponentsInChildren<MonoBehaviour>(was);
            if (was)
                list.ToList().ForEach(Disable);
            else
                Wake(list);
        }

        internal static void EnabledChanged(Behaviour behaviour)
        {
            if (!(behaviour is MonoBehaviour b) || !b.awoken || !InPlay(b.go) || b.on == b.onEnabled)
                return;
            b.onEnabled = b.on;
            Call(b, b.on ? "OnEnable" : "OnDisable");
        }

        internal static void Added(Component c)
        {
            if (c is MonoBehaviour b && c.go.Scn != null)
            {
                behaviours.Add(b);
                Wake(new[] { b });
            }
        }

        internal static void Register(List<GameObject> made)
        {
            if (made[0].Scn == null)
                return;
            objects.AddRange(made);
            var list = made.SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();
            behaviours.AddRange(list);
            Wake(list);
        }

        internal static void Destroy(Object obj, float t)
        {
            var g = obj as GameObject ?? (obj as Component)?.gameObject;
            if (g != null && g.Scn == null)
                Debug.LogError("Destroying assets is not permitted to avoid data loss.");
            else if (obj != null)
                doomed.Add((obj, clock + t));
        }

        // OnDisable then OnDestroy (for those that had Awake) on the object, its components and children.
        static void DestroyNow(Object obj)
        {
            // Destroying a Transform is skipped here without any message. Unity keeps the
            // Transform and logs an error saying to destroy the GameObject instead.
            if (obj == null || obj is Transform)
                return;
            if (!(obj is Component) && !(obj is GameObject))
            {
                // Other objects, such as a ScriptableObject or a loaded resource, are only marked
                // destroyed and get no message. Unity would also send OnDestroy to a
                // ScriptableObject.
                obj.destroyed = true;
                return;
            }
            var g = obj as GameObject;
            var list = g != null ? g.GetComponentsInChildren<Component>(true).ToList() : new List<Component> { (Component)obj };
            var scripts = list.OfType<MonoBehaviour>().ToList();
            scripts.ForEach(Disable);
            foreach (var b in scripts.Where(b => b.awoken && !b.destroyed))
                Call(b, "OnDestroy");
            if (g != null)
            {
                g.tr._parent?.children.Remove(g.tr);
                list.ForEach(c => c.go.destroyed = true);
                objects.RemoveAll(x => x.destroyed);
            }
            else
                list[0].go.components.Remove(list[0]);
            list.ForEach(c => c.destroyed = true);
            behaviours.RemoveAll(b => b.destroyed);
        }

        internal static void DontDestroyOnLoad(Object target)
        {
            var g = target as GameObject ?? (target as Component)?.gameObject;
            if (g == null || g.Scn == null)
                return;
            if (g.tr._parent != null)
                Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
            else
                g.scene = ddol ?? (ddol = new SceneData { name = "DontDestroyOnLoad", loaded = true });
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner };
            co.stack.Push(routine);
            routines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (var co in routines.Where(c => ReferenceEquals(c.owner, owner)).ToList())
            {
                co.done = true;
                routines.Remove(co);
            }
        }

        // Runs a coroutine to its next wait: null or any other value (next frame), WaitForSeconds, a Coroutine, a nested IEnumerator.
        static void Step(Coroutine co)
        {
            while (!co.done)
            {
                var top = co.stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogError(e.ToString());
                    Finish(co);
                    return;
                }
                if (co.done)
                    return;
                if (!more)
                {
                    co.stack.Pop();
                    if (co.stack.Count > 0)
                        continue;
                    Finish(co);
                    return;
                }
                co.frame = frame;
                co.until = double.MinValue;
                switch (top.Current)
                {
                    case WaitForSeconds w:
                        co.until = clock + w.seconds;
                        return;
                    case Coroutine c when !c.done:
                        co.waitingOn = c;
                        c.waiters.Add(co);
                        return;
                    case Coroutine _:
                        continue;
                    case IEnumerator nested:
                        co.stack.Push(nested);
                        continue;
                    default:
                        return;
                }
            }
        }

        static void Finish(Coroutine co)
        {
            co.done = true;
            routines.Remove(co);
            foreach (var w in co.waiters)
            {
                w.waitingOn = null;
                Step(w);
            }
            co.waiters.Clear();
        }

        static bool Runnable(MonoBehaviour b) => !b.destroyed && b.awoken && b.on && InPlay(b.go);

        // Start runs before a script's first update message; with no message, only the Starts run.
        static void Each(string message)
        {
            foreach (var b in behaviours.ToArray())
            {
                if (Runnable(b) && !b.started)
                {
                    b.started = true;
                    Call(b, "Start");
                }
                if (message != null && Runnable(b))
                    Call(b, message);
            }
        }

        internal static void Broadcast(string message, object arg)
        {
            foreach (var b in behaviours.ToArray())
            {
                if (!b.destroyed && b.awoken && InPlay(b.go))
                    Call(b, message, arg);
            }
        }

        internal static void RunFrame()
        {
            frame++;
            Time.unscaledDeltaTime = Frame;
            Time.deltaTime = Frame * Time.timeScale;
            realClock += Frame;
            clock += Time.deltaTime;
            backDown = backPending;
            backPending = false;
            Each(null);
            while (fixedClock + Time.fixedDeltaTime <= clock + Epsilon)
            {
                fixedClock += Time.fixedDeltaTime;
                float frameDelta = Time.deltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                Each("FixedUpdate");
                Physics2D.Simulate(Time.fixedDeltaTime);
                Time.deltaTime = frameDelta;
            }
            Each("Update");
            foreach (var co in routines.ToArray())
            {
                if (!co.done && co.waitingOn == null && co.frame < frame && co.until <= clock + Epsilon)
                    Step(co);
            }
            Each("LateUpdate");
            bool Due((Object obj, double due) d) => d.due <= clock + Epsilon;
            for (var due = doomed.FindAll(Due); due.Count > 0; due = doomed.FindAll(Due))
            {
                doomed.RemoveAll(Due);
                due.ForEach(d => DestroyNow(d.obj));
            }
            ApplyLoads();
            backDown = false;
        }

        internal static void QueueLoad(string name, LoadSceneMode mode)
        {
            if (EngineHost.Builder(name) == null)
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
            else
                loads.Add((name, mode));
        }

        // Single unloads every scene but DontDestroyOnLoad; the builder's objects get Awake/OnEnable after it returns, then sceneLoaded.
        internal static void ApplyLoads()
        {
            var now = loads.ToList();
            loads.Clear();
            foreach (var (name, mode) in now)
            {
                if (mode == LoadSceneMode.Single)
                {
                    objects.Where(g => g.tr._parent == null && g.Scn != ddol).ToList().ForEach(DestroyNow);
                    scenes.Clear();
                    active = null;
                }
                var scene = new SceneData { name = name };
                scenes.Add(scene);
                building = scene;
                try
                {
                    EngineHost.Builder(name)();
                }
                finally
                {
                    building = null;
                }
                scene.loaded = true;
                active = active ?? scene;
                Wake(behaviours.Where(b => !b.awoken));
                Safe(() => SceneManager.Raise(scene, mode));
            }
        }
    }
}
