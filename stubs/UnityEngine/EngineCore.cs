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
        internal int buildIndex;
        internal bool loaded;
    }

    internal static class EngineCore
    {
        internal const double Epsilon = 1e-6;
        const float Frame = 1f / 60f;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<SceneData> scenes = new List<SceneData>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> routines = new List<Coroutine>();
        static readonly List<(Object obj, double due)> doomed = new List<(Object, double)>();
        static readonly List<(string name, LoadSceneMode mode)> loads = new List<(string, LoadSceneMode)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static readonly string[] BuiltInTags = { "Untagged", "Respawn", "Finish", "EditorOnly", "MainCamera", "Player", "GameController" };
        static SceneData active, ddol, building;
        internal static int prefabDepth, frame;
        internal static double clock, realClock, fixedClock;
        internal static bool backDown, backPending;

        internal static void Reset()
        {
            foreach (var g in objects.Concat(EngineHost.prefabs.Values.SelectMany(p => p.GetComponentsInChildren<Transform>(true).Select(t => t.gameObject))))
            {
                g.destroyed = true;
                g.components.ForEach(c => c.destroyed = true);
            }
            foreach (var asset in Resources.loaded.Values)
            {
                asset.destroyed = true;
            }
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
            Time.time = Time.deltaTime = Time.unscaledDeltaTime = 0f;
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
                {
                    return null;
                }
                if (building == null && active == null)
                {
                    active = new SceneData { name = "Untitled", buildIndex = -1, loaded = true };
                    scenes.Add(active);
                }
                return building ?? active;
            }
        }

        internal static bool Live(GameObject g) => !g.destroyed && g.Scn != null && g.Scn.loaded;

        internal static string CheckTag(string tag)
        {
            if (Array.IndexOf(BuiltInTags, tag) < 0 && !EngineHost.tags.Contains(tag))
            {
                throw new UnityException("Tag: " + tag + " is not defined.");
            }
            return tag;
        }

        internal static void Report(Exception e)
        {
            Debug.LogError((e is TargetInvocationException && e.InnerException != null ? e.InnerException : e).ToString());
        }

        // Messages are found by name, private ones of base classes included.
        internal static MethodInfo Method(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out var m))
            {
                return m;
            }
            for (var t = type; m == null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
            }
            return methods[(type, name)] = m;
        }

        internal static void Invoke(MonoBehaviour b, MethodInfo m, object arg)
        {
            try
            {
                m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { arg });
            }
            catch (Exception e)
            {
                Report(e);
            }
        }

        static void Call(MonoBehaviour b, string name, object arg = null)
        {
            var m = Method(b.GetType(), name);
            if (m != null)
            {
                Invoke(b, m, arg);
            }
        }

        // Awake (once) then OnEnable, per component, for components active in the hierarchy.
        static void Wake(IEnumerable<MonoBehaviour> list)
        {
            if (building != null)
            {
                return;
            }
            foreach (var b in list.ToArray())
            {
                if (b.destroyed || !b.go.activeInHierarchy || !Live(b.go))
                {
                    continue;
                }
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

        static List<Component> Hierarchy(GameObject g) => g.GetComponentsInChildren<Component>(true).ToList();

        static void Disable(MonoBehaviour b)
        {
            StopCoroutines(b);
            if (b.onEnabled)
            {
                b.onEnabled = false;
                Call(b, "OnDisable");
            }
        }

        internal static void ActiveChanged(GameObject g, bool was)
        {
            if (!Live(g) || was == g.activeInHierarchy)
            {
                return;
            }
            var list = g.GetComponentsInChildren<MonoBehaviour>(was);
            if (was)
            {
                list.ToList().ForEach(Disable);
            }
            else
            {
                Wake(list);
            }
        }

        internal static void EnabledChanged(Behaviour behaviour)
        {
            if (!(behaviour is MonoBehaviour b) || !b.awoken || !b.go.activeInHierarchy || !Live(b.go))
            {
                return;
            }
            if (b.on && !b.onEnabled)
            {
                b.onEnabled = true;
                Call(b, "OnEnable");
            }
            else if (!b.on && b.onEnabled)
            {
                b.onEnabled = false;
                Call(b, "OnDisable");
            }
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
            var root = made[0];
            if (root.Scn == null)
            {
                return;
            }
            objects.AddRange(made);
            var list = made.SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();
            behaviours.AddRange(list);
            Wake(list);
        }

        internal static void Destroy(Object obj, float t)
        {
            var g = obj as GameObject ?? (obj as Component)?.gameObject;
            if (obj == null)
            {
                return;
            }
            if (g != null && g.Scn == null)
            {
                Debug.LogError("Destroying assets is not permitted to avoid data loss.");
                return;
            }
            doomed.Add((obj, clock + t));
        }

        static void DestroyNow(Object obj)
        {
            if (obj == null || obj is Transform)
            {
                return;
            }
            if (!(obj is Component) && !(obj is GameObject))
            {
                obj.destroyed = true;
                return;
            }
            var g = obj as GameObject;
            var list = g != null ? Hierarchy(g) : new List<Component> { (Component)obj };
            var scripts = list.OfType<MonoBehaviour>().ToList();
            scripts.ForEach(Disable);
            foreach (var b in scripts.Where(b => b.awoken && !b.destroyed))
            {
                Call(b, "OnDestroy");
            }
            if (g != null)
            {
                g.tr._parent?.children.Remove(g.tr);
                list.ForEach(c => c.go.destroyed = true);
                objects.RemoveAll(x => x.destroyed);
            }
            else
            {
                list[0].go.components.Remove(list[0]);
            }
            list.ForEach(c => c.destroyed = true);
            behaviours.RemoveAll(b => b.destroyed);
        }

        internal static void DontDestroyOnLoad(Object target)
        {
            var g = target as GameObject ?? (target as Component)?.gameObject;
            if (g == null || g.Scn == null)
            {
                return;
            }
            if (g.tr._parent != null)
            {
                Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
                return;
            }
            g.scene = ddol ?? (ddol = new SceneData { name = "DontDestroyOnLoad", buildIndex = -1, loaded = true });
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
                    Report(e);
                    Finish(co);
                    return;
                }
                if (co.done)
                {
                    return;
                }
                if (!more)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0)
                    {
                        Finish(co);
                        return;
                    }
                    continue;
                }
                co.frame = frame;
                co.until = double.MinValue;
                switch (top.Current)
                {
                    case WaitForSeconds w:
                        co.until = clock + w.seconds;
                        return;
                    case Coroutine c:
                        if (c.done)
                        {
                            continue;
                        }
                        co.waitingOn = c;
                        c.waiters.Add(co);
                        return;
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
            foreach (var w in co.waiters.ToArray())
            {
                w.waitingOn = null;
                Step(w);
            }
            co.waiters.Clear();
        }

        static bool Runnable(MonoBehaviour b) => !b.destroyed && b.awoken && b.on && b.go.activeInHierarchy && Live(b.go);

        static void Starts()
        {
            foreach (var b in behaviours.ToArray())
            {
                if (!b.started && Runnable(b))
                {
                    b.started = true;
                    Call(b, "Start");
                }
            }
        }

        static void Each(string message)
        {
            foreach (var b in behaviours.ToArray())
            {
                if (!Runnable(b))
                {
                    continue;
                }
                if (!b.started)
                {
                    b.started = true;
                    Call(b, "Start");
                    if (!Runnable(b))
                    {
                        continue;
                    }
                }
                Call(b, message);
            }
        }

        internal static void Broadcast(string message, object arg)
        {
            foreach (var b in behaviours.ToArray())
            {
                if (!b.destroyed && b.awoken && b.go.activeInHierarchy && Live(b.go))
                {
                    Call(b, message, arg);
                }
            }
        }

        internal static void RunFrame()
        {
            frame++;
            Time.unscaledDeltaTime = Frame;
            Time.deltaTime = Frame * Time.timeScale;
            realClock += Frame;
            clock += Time.deltaTime;
            Time.time = (float)clock;
            backDown = backPending;
            backPending = false;
            Starts();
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
                {
                    Step(co);
                }
            }
            Each("LateUpdate");
            for (var due = doomed.FindAll(d => d.due <= clock + Epsilon); due.Count > 0; due = doomed.FindAll(d => d.due <= clock + Epsilon))
            {
                doomed.RemoveAll(d => d.due <= clock + Epsilon);
                due.ForEach(d => DestroyNow(d.obj));
            }
            ApplyLoads();
            backDown = false;
        }

        internal static void QueueLoad(string name, LoadSceneMode mode)
        {
            if (EngineHost.Builder(name) == null)
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
                return;
            }
            loads.Add((name, mode));
        }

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
                var scene = new SceneData { name = name, buildIndex = EngineHost.buildList.IndexOf(name) };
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
                try
                {
                    SceneManager.Raise(scene, mode);
                }
                catch (Exception e)
                {
                    Report(e);
                }
            }
        }
    }
}
