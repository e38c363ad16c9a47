// Stand-in for the Unity engine (headless, for running the game's scripts here): Object (null semantics of destroyed objects, Instantiate, Destroy, Find) and HideFlags.
using System;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Only None and HideInHierarchy exist in this stub, while Unity's enum also has flags such as
    /// DontSave and HideInInspector.
    /// </summary>
    [Flags]
    public enum HideFlags
    {
        None = 0,
        HideInHierarchy = 1
    }

    public class Object
    {
        string _name = "";
        internal bool destroyed;

        public string name { get => Name; set => Name = value; }
        internal virtual string Name { get => _name; set => _name = value; }
        public HideFlags hideFlags { get; set; }

        static bool Alive(Object o) => (object)o != null && !o.destroyed;

        public static bool operator ==(Object a, Object b) => Alive(a) ? ReferenceEquals(a, b) : !Alive(b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => Alive(o);

        public override bool Equals(object other) => (other == null || other is Object) && this == (other as Object);
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name + " (" + GetType().FullName + ")";

        public static T Instantiate<T>(T original) where T : Object => Instantiate(original, null, true);

        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
        {
            if (original == null)
                throw new ArgumentException("The Object you want to instantiate is null.");
            return (T)Serial.Clone(original, parent, worldPositionStays);
        }

        public static void Destroy(Object obj, float t = 0f) => EngineCore.Destroy(obj, t);

        public static void DontDestroyOnLoad(Object target) => EngineCore.DontDestroyOnLoad(target);

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

        public static T[] FindObjectsOfType<T>() where T : Object =>
            EngineCore.objects.Where(EngineCore.InPlay).SelectMany(g => g.components).OfType<T>().ToArray();
    }
}
