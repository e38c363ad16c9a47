// Stand-in for the Unity engine (headless, for running the game's scripts here): serialized-field rules by reflection (Instantiate copies, never-null fields), JsonUtility and Resources.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    internal static class Serial
    {
        const int MaxDepth = 10;
        const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Assembly Stubs = typeof(Object).Assembly;
        static readonly Type[] Bases = { typeof(MonoBehaviour), typeof(Behaviour), typeof(Component), typeof(ScriptableObject), typeof(Object), typeof(object), typeof(ValueType) };
        static readonly Dictionary<Type, FieldInfo[]> copied = new Dictionary<Type, FieldInfo[]>(), serialized = new Dictionary<Type, FieldInfo[]>();

        internal static readonly JsonSerializerSettings Json = new JsonSerializerSettings
        {
            ContractResolver = new Resolver(),
            ObjectCreationHandling = ObjectCreationHandling.Replace
        };

        static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);

        static bool Framework(Type t)
        {
            var n = t.Assembly.GetName().Name;
            return t.Assembly == typeof(object).Assembly || n.StartsWith("System") || n.StartsWith("Microsoft") || n == "netstandard";
        }

        // Unity's rule for what a field may hold to be serialized.
        static bool Storable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
                return true;
            var element = t.IsArray && t.GetArrayRank() == 1 ? t.GetElementType() : IsList(t) ? t.GetGenericArguments()[0] : null;
            if (element != null)
                return !element.IsArray && !IsList(element) && Storable(element);
            if (t.IsArray || t.IsAbstract || t.IsInterface || typeof(Delegate).IsAssignableFrom(t) || Framework(t))
                return false;
            return t.IsValueType && t.Assembly == Stubs || t.IsDefined(typeof(SerializableAttribute), false);
        }

        // clone: the fields an Instantiate copies (every state field of stand-in types);
        // else the serialized ones (public or [SerializeField]) that JSON and the never-null rule use.
        internal static FieldInfo[] Fields(Type type, bool clone)
        {
            var cache = clone ? copied : serialized;
            if (cache.TryGetValue(type, out var fields))
                return fields;
            var list = new List<FieldInfo>();
            for (var t = type; t != null && Array.IndexOf(Bases, t) < 0; t = t.BaseType)
            {
                list.AddRange(t.GetFields(Declared).Where(f => !f.IsInitOnly && !f.IsLiteral && !f.IsDefined(typeof(NonSerializedAttribute)) && Storable(f.FieldType)
                    && (clone && t.Assembly == Stubs || (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.Name.StartsWith("<"))));
            }
            return cache[type] = list.ToArray();
        }

        internal static object New(Type t) =>
            t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);

        static bool Nested(Type t) => !t.IsPrimitive && !t.IsEnum && t != typeof(string) && !typeof(Object).IsAssignableFrom(t);

        // Serialized strings, lists, arrays and [Serializable] classes are never null in Unity.
        internal static void Fill(object o, int depth = 0)
        {
            if (depth >= MaxDepth)
                return;
            foreach (var f in Fields(o.GetType(), false))
            {
                var t = f.FieldType;
                var v = f.GetValue(o);
                if (v == null && (Nested(t) || t == typeof(string)))
                    f.SetValue(o, v = t == typeof(string) ? "" : t.IsArray ? Array.CreateInstance(t.GetElementType(), 0) : New(t));
                if (v is IList list)
                {
                    for (int i = 0; i < list.Count; i++)
                    {
                        var e = list[i];
                        if (e != null && Nested(e.GetType()))
                        {
                            Fill(e, depth + 1);
                            list[i] = e;
                        }
                    }
                }
                else if (v != null && Nested(t))
                {
                    Fill(v, depth + 1);
                    if (t.IsValueType)
                        f.SetValue(o, v);
                }
            }
        }

        static object Copy(object v, Dictionary<Object, Object> map, int depth)
        {
            if (v is IList l)
            {
                var r = v is Array a ? Array.CreateInstance(a.GetType().GetElementType(), a.Length) : (IList)Activator.CreateInstance(v.GetType());
                for (int i = 0; i < l.Count; i++)
                {
                    if (v is Array)
                        r[i] = Copy(l[i], map, depth);
                    else
                        r.Add(Copy(l[i], map, depth));
                }
                return r;
            }
            if (v is Object o)
                return map.TryGetValue(o, out var copy) ? copy : o;
            if (v == null || !Nested(v.GetType()))
                return v;
            if (depth >= MaxDepth)
                return v.GetType().IsValueType ? v : null;
            var n = v.GetType().IsValueType ? v : New(v.GetType());
            CopyFields(v, n, map, depth + 1);
            return n;
        }

        static void CopyFields(object from, object to, Dictionary<Object, Object> map, int depth)
        {
            foreach (var f in Fields(from.GetType(), true))
                f.SetValue(to, Copy(f.GetValue(from), map, depth));
        }

        internal static Object Clone(Object original, Transform parent, bool worldPositionStays)
        {
            var map = new Dictionary<Object, Object>();
            if (!(original is GameObject) && !(original is Component))
            {
                var copy = (Object)New(original.GetType());
                map[original] = copy;
                CopyFields(original, copy, map, 0);
                Fill(copy);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var source = original as GameObject ?? ((Component)original).gameObject;
            var made = new List<GameObject>();
            var root = Build(source, map, made);
            foreach (var pair in map)
            {
                if (pair.Key is Component c)
                {
                    var n = (Component)pair.Value;
                    CopyFields(c, n, map, 0);
                    n.hideFlags = c.hideFlags;
                    if (c is Behaviour b)
                        ((Behaviour)n).on = b.on;
                    Fill(n);
                }
            }
            root.name = source.name + "(Clone)";
            var rt = root.tr;
            if (parent == null || worldPositionStays)
            {
                rt.lp = source.tr.position;
                rt.lr = source.tr.rotation;
                rt.ls = source.tr.lossyScale;
            }
            root.scene = EngineCore.Target;
            rt.Attach(parent, worldPositionStays);
            EngineCore.Register(made);
            return map[original];
        }

        static GameObject Build(GameObject g, Dictionary<Object, Object> map, List<GameObject> made)
        {
            var copy = new GameObject { name = g.name, layer = g.layer, hideFlags = g.hideFlags, _tag = g._tag, active = g.active };
            map[g] = copy;
            made.Add(copy);
            foreach (var c in g.components)
            {
                var n = (Component)New(c.GetType());
                n.go = copy;
                copy.components.Add(n);
                map[c] = n;
            }
            copy.tr = (Transform)map[g.tr];
            foreach (var child in g.tr.children)
            {
                var t = Build(child.gameObject, map, made).tr;
                t._parent = copy.tr;
                copy.tr.children.Add(t);
            }
            return copy;
        }

        sealed class Resolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type t) => new List<MemberInfo>(Fields(t, false));

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                var p = base.CreateProperty(member, memberSerialization);
                p.Readable = p.Writable = true;
                return p;
            }

            protected override JsonObjectContract CreateObjectContract(Type t)
            {
                var c = base.CreateObjectContract(t);
                if (!t.IsValueType && !t.IsAbstract)
                {
                    c.DefaultCreator = () => New(t);
                    c.DefaultCreatorNonPublic = false;
                }
                return c;
            }
        }
    }

    public static class JsonUtility
    {
        /// <summary>
        /// Text that cannot be parsed throws Newtonsoft's JsonReaderException here, while Unity
        /// throws an ArgumentException that reports a JSON parse error.
        /// </summary>
        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            // The whole text is parsed before the object is filled, so a bad text leaves it untouched.
            var parsed = JToken.Parse(json);
            JsonSerializer.Create(Serial.Json).Populate(parsed.CreateReader(), objectToOverwrite);
            Serial.Fill(objectToOverwrite);
        }
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        public static T Load<T>(string path) where T : Object
        {
            if (typeof(T).IsAssignableFrom(typeof(GameObject)))
                return EngineHost.Prefab(path) as T;
            // Every type other than GameObject's base types and ScriptableObject types gives null
            // here, while Unity loads textures, audio and other assets found under a Resources
            // folder.
            if (!typeof(ScriptableObject).IsAssignableFrom(typeof(T)))
                return null;
            if (loaded.TryGetValue(path, out var asset))
                return asset as T;
            var file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
            if (!File.Exists(file))
                return null;
            var obj = (T)Serial.New(typeof(T));
            obj.name = Path.GetFileName(path);
            JsonUtility.FromJsonOverwrite(File.ReadAllText(file), obj);
            loaded[path] = obj;
            return obj;
        }
    }
}
