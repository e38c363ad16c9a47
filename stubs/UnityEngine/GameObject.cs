// Stand-in for the Unity engine (headless, for running the game's scripts here): GameObject, Component, Behaviour, MonoBehaviour, ScriptableObject.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum SendMessageOptions
    {
        DontRequireReceiver = 1
    }

    public class UnityException : Exception
    {
        public UnityException(string message) : base(message)
        {
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal Transform tr;
        internal SceneData scene;
        internal bool active = true;
        internal string _tag = "Untagged";

        internal GameObject() { }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            tr = new Transform { go = this };
            this.components.Add(tr);
            scene = EngineCore.Target;
            if (scene != null)
                EngineCore.objects.Add(this);
            foreach (var type in components)
                AddComponent(type);
        }

        // The scene of the hierarchy's root; null for prefab assets.
        internal SceneData Scn => tr._parent == null ? scene : tr._parent.gameObject.Scn;

        public Transform transform => tr;
        public GameObject gameObject => this;
        /// <summary>
        /// Any int is stored here. Unity accepts only layers 0 to 31 and logs an error for any
        /// other value.
        /// </summary>
        public int layer { get; set; }
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (tr._parent == null || tr._parent.gameObject.activeInHierarchy);

        public string tag { get => _tag; set => _tag = EngineCore.CheckTag(value); }

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            active = value;
            EngineCore.ActiveChanged(this, was);
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            EngineCore.CheckTag(tag);
            return EngineCore.objects.FirstOrDefault(g => g._tag == tag && EngineCore.InPlay(g));
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type componentType)
        {
            if (componentType == typeof(RectTransform))
                return tr as RectTransform ?? new RectTransform().Replace(tr);
            var c = (Component)Serial.New(componentType);
            c.go = this;
            components.Add(c);
            Serial.Fill(c);
            EngineCore.Added(c);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Collect(this, includeInactive, list);
            return list.ToArray();
        }

        static void Collect<T>(GameObject g, bool includeInactive, List<T> list)
        {
            if (!includeInactive && !g.activeInHierarchy)
                return;
            list.AddRange(g.components.OfType<T>());
            foreach (var child in g.tr.children)
                Collect(child.gameObject, includeInactive, list);
        }

        public T GetComponentInParent<T>()
        {
            for (var t = tr; t != null; t = t._parent)
            {
                var c = t.gameObject.activeInHierarchy ? t.gameObject.GetComponent<T>() : default;
                if (c != null)
                    return c;
            }
            return default;
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            if (!activeInHierarchy)
                return;
            foreach (var m in components.OfType<MonoBehaviour>().ToArray())
            {
                if (!m.destroyed)
                    EngineCore.Call(m, methodName, value);
            }
        }
    }

    public class Component : Object
    {
        internal GameObject go;

        internal override string Name { get => go.name; set => go.name = value; }

        public GameObject gameObject => go;
        public Transform transform => go.tr;

        public T GetComponent<T>() => go.GetComponent<T>();
        public T[] GetComponents<T>() => go.GetComponents<T>();
        public T GetComponentInChildren<T>() => go.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => go.GetComponentInParent<T>();
    }

    public class Behaviour : Component
    {
        internal bool on = true;

        public bool enabled
        {
            get => on;
            set
            {
                on = value;
                EngineCore.EnabledChanged(this);
            }
        }

        public bool isActiveAndEnabled => on && go.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, onEnabled, started;

        public Coroutine StartCoroutine(IEnumerator routine) => EngineCore.StartCoroutine(this, routine);

        public void StopAllCoroutines() => EngineCore.StopCoroutines(this);
    }

    public class ScriptableObject : Object
    {
    }
}
