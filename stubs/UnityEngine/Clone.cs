// Stand-in for the Unity engine (UnityEngine): Instantiate's copy of a hierarchy and its components.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    // Copies what Unity would serialize: for game scripts the public and [SerializeField] fields
    // (Unity values, Object references, arrays/lists and [Serializable] classes, deep), for the
    // engine's own components every field. References into the copied hierarchy point at the copies.
    internal static class Clone
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<Type, FieldInfo[]> cache = new Dictionary<Type, FieldInfo[]>();

        internal static Object Copy(Object original, Vector3? pos, Quaternion? rot, Transform parent)
        {
            if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            var srcGo = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            var root = CopyTree(srcGo.transform, map);
            root.gameObject.name = srcGo.name + "(Clone)";
            foreach (var pair in map.ToList())
                if (pair.Key is Component c && !(c is Transform)) CopyFields(c, pair.Value, c.GetType(), map);
            if (parent != null) root.SetParent(parent, pos.HasValue);
            if (pos.HasValue) root.position = pos.Value;
            if (rot.HasValue) root.rotation = rot.Value;
            foreach (var t in root.SelfAndDescendants().ToList())
                foreach (var c in t.gameObject.components.ToList())
                {
                    if (c is MonoBehaviour mb) Engine.behaviours.Add(mb);
                    if (t.gameObject.Live) c.Activate();
                }
            return map[original];
        }

        static Transform CopyTree(Transform src, Dictionary<Object, Object> map)
        {
            var sg = src.gameObject;
            var go = new GameObject(sg.name) { tag = sg.tag, layer = sg.layer };
            map[sg] = go;
            if (src is RectTransform sr) ((RectTransform)go.transform.ToRect()).sizeDelta = sr.sizeDelta;
            var t = go.transform;
            t.lp = src.lp; t.lr = src.lr; t.ls = src.ls;
            map[src] = t;
            foreach (var c in sg.components.Skip(1)) map[c] = go.AddRaw(c.GetType());
            foreach (var child in src.children)
            {
                var ct = CopyTree(child, map);
                ct._parent = t; t.children.Add(ct);
            }
            go.SetActiveRaw(sg.activeSelf);
            return t;
        }

        static bool EngineType(Type t) => t.Assembly == typeof(Object).Assembly;

        static FieldInfo[] FieldsOf(Type type)
        {
            if (cache.TryGetValue(type, out var fs)) return fs;
            var list = new List<FieldInfo>();
            for (var t = type; t != null && t != typeof(Component) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(Fields))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute)) || f.IsLiteral || f.IsInitOnly && !EngineType(t)) continue;
                    if (EngineType(t) || f.IsPublic || f.IsDefined(typeof(SerializeField))) list.Add(f);
                }
            return cache[type] = list.ToArray();
        }

        static void CopyFields(object src, object dst, Type type, Dictionary<Object, Object> map)
        {
            bool engine = EngineType(type);
            foreach (var f in FieldsOf(type))
            {
                if (!engine && !EngineType(f.DeclaringType) && !Serializable(f.FieldType)) continue;
                f.SetValue(dst, Value(f.GetValue(src), map));
            }
        }

        static bool Serializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            if (EngineType(t)) return true;
            return t.IsDefined(typeof(SerializableAttribute), false) && !t.IsAbstract && !t.IsInterface && !typeof(Delegate).IsAssignableFrom(t) && t.Namespace?.StartsWith("System") != true;
        }

        static object Value(object v, Dictionary<Object, Object> map)
        {
            switch (v)
            {
                // A null copies as null here, but Unity's serializer would give the copy an empty
                // array or list, or a new instance of a [Serializable] class, for such a field.
                case null: return null;
                case Object o: return map.TryGetValue(o, out var m) ? m : o;
                case string _: return v;
                case Array a:
                    var arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) arr.SetValue(Value(a.GetValue(i), map), i);
                    return arr;
                case IList l when v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>):
                    var nl = (IList)Activator.CreateInstance(v.GetType());
                    foreach (var e in l) nl.Add(Value(e, map));
                    return nl;
                case UnityEventBase ev: return ev.CopyFor(d => Retarget(d, map));
                case Delegate d: return Retarget(d, map);
            }
            var t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || EngineType(t) && t.IsValueType) return v;
            if (!Serializable(t) && !EngineType(t)) return v;
            if (EngineType(t) && !t.IsDefined(typeof(SerializableAttribute), false)) return v;
            // The copy takes the value's runtime type, whereas Unity stores a plain [Serializable]
            // field without [SerializeReference] as its declared type, so a subclass instance
            // would come back as the base class.
            var copy = Activator.CreateInstance(t, true);
            CopyFields(v, copy, t, map);
            return copy;
        }

        static Delegate Retarget(Delegate d, Dictionary<Object, Object> map)
        {
            if (d == null) return null;
            var parts = d.GetInvocationList().Select(p =>
                p.Target is Object o && map.TryGetValue(o, out var n) ? Delegate.CreateDelegate(p.GetType(), n, p.Method) : p);
            return Delegate.Combine(parts.ToArray());
        }
    }
}
