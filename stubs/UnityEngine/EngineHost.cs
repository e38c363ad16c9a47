// Stand-in for the Unity engine (headless, for running the game's scripts here): EngineHost, what the Unity player and the project settings would do (scenes, prefabs, layers, tags, frames, device input).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineHost
    {
        internal static readonly List<string> buildList = new List<string>(), layers = new List<string>(), tags = new List<string>();
        internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly List<(Func<string, bool> matches, Action<string> build)> sceneSets = new List<(Func<string, bool>, Action<string>)>();
        static readonly Dictionary<string, Func<GameObject>> prefabBuilders = new Dictionary<string, Func<GameObject>>();
        internal static bool quit;

        public static bool DebugBuild { get; set; }
        public static NetworkReachability Reachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static int ScreenWidth = 1080, ScreenHeight = 1920;
        public static bool QuitRequested => quit;

        public static void Reset()
        {
            EngineCore.Reset();
            prefabs.Clear();
            buildList.Clear();
            layers.Clear();
            tags.Clear();
            scenes.Clear();
            sceneSets.Clear();
            prefabBuilders.Clear();
            quit = false;
            DebugBuild = false;
            Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            ScreenWidth = 1080;
            ScreenHeight = 1920;
            PlayerPrefs.Load();
        }

        public static void SetBuildList(params string[] sceneNames)
        {
            buildList.Clear();
            buildList.AddRange(sceneNames);
        }

        public static void RegisterScene(string name, Action build) => scenes[name] = build;

        public static void RegisterScenes(Func<string, bool> matches, Action<string> build) => sceneSets.Add((matches, build));

        public static void RegisterPrefab(string resourcePath, Func<GameObject> build) => prefabBuilders[resourcePath] = build;

        public static void SetLayers(params string[] userLayers)
        {
            layers.Clear();
            layers.AddRange(userLayers);
        }

        public static void SetTags(params string[] tags)
        {
            EngineHost.tags.Clear();
            EngineHost.tags.AddRange(tags);
        }

        internal static Action Builder(string name)
        {
            if (scenes.TryGetValue(name, out var build))
                return build;
            var set = sceneSets.FirstOrDefault(s => s.matches(name));
            return set.build == null ? null : () => set.build(name);
        }

        // A registered prefab, built once as an asset (no scene, no messages).
        internal static GameObject Prefab(string path)
        {
            if (prefabs.TryGetValue(path, out var prefab) || !prefabBuilders.TryGetValue(path, out var build))
                return prefab;
            EngineCore.prefabDepth++;
            try
            {
                return prefabs[path] = build();
            }
            finally
            {
                EngineCore.prefabDepth--;
            }
        }

        public static void LoadFirstScene()
        {
            SceneManager.LoadScene(0);
            EngineCore.ApplyLoads();
        }

        public static void RunFrame() => EngineCore.RunFrame();

        public static void RunSeconds(float seconds)
        {
            for (int i = (int)Math.Round(seconds * 60f); i > 0 && !quit; i--)
                EngineCore.RunFrame();
        }

        public static void PressBack() => EngineCore.backPending = true;

        public static void Pause()
        {
            EngineCore.Broadcast("OnApplicationPause", true);
            EngineCore.Broadcast("OnApplicationFocus", false);
        }

        public static void Resume()
        {
            EngineCore.Broadcast("OnApplicationPause", false);
            EngineCore.Broadcast("OnApplicationFocus", true);
        }

        public static GameObject FindActive(string name) =>
            EngineCore.objects.FirstOrDefault(g => g.name == name && EngineCore.InPlay(g));

        public static void PointerDown(GameObject target, Vector2 screenPos) =>
            Send<IPointerDownHandler>(target, new PointerEventData { position = screenPos }, (h, d) => h.OnPointerDown(d));

        public static void Drag(GameObject target, Vector2 screenPos, Vector2 delta) =>
            Send<IDragHandler>(target, new PointerEventData { position = screenPos, delta = delta }, (h, d) => h.OnDrag(d));

        public static void PointerUp(GameObject target, Vector2 screenPos) =>
            Send<IPointerUpHandler>(target, new PointerEventData { position = screenPos }, (h, d) => h.OnPointerUp(d));

        // Like the event system: the nearest object from the target upward with an active handler gets the event.
        static void Send<T>(GameObject target, PointerEventData data, Action<T, PointerEventData> send)
        {
            if (target == null || !target.activeInHierarchy)
                return;
            for (var t = target.transform; t != null; t = t.parent)
            {
                var handlers = t.GetComponents<T>().Where(h => !(h is Behaviour b) || b.isActiveAndEnabled).ToArray();
                foreach (var h in handlers)
                    EngineCore.Safe(() => send(h, data));
                if (handlers.Length > 0)
                    return;
            }
        }

        public static void Click(GameObject target)
        {
            var button = target != null ? target.GetComponent<UI.Button>() : null;
            // Only active and enabled is checked before onClick runs, unlike Unity's Button, which
            // also ignores a click when it is not interactable.
            if (button != null && button.isActiveAndEnabled)
                EngineCore.Safe(button.onClick.Invoke);
        }
    }
}
