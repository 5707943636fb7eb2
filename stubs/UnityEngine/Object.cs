// Stand-in for the Unity engine (UnityEngine): Object, GameObject, Component, Transform, RectTransform.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        [NonSerialized] internal readonly int id = ++nextId;
        [NonSerialized] internal bool destroyed;
        [NonSerialized] string _name = "";

        public virtual string name { get => _name; set => _name = value ?? ""; }
        public override string ToString() => IsNull(this) ? "null" : $"{name} ({GetType().Name})";

        internal static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static implicit operator bool(Object o) => !IsNull(o);
        public static bool operator ==(Object a, Object b) => IsNull(a) && IsNull(b) || ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => ReferenceEquals(this, o) || o == null && IsNull(this);
        public override int GetHashCode() => id;

        public static void Destroy(Object obj) { if (!IsNull(obj)) Engine.destroyQueue.Add(obj); }
        public static void DestroyObject(Object obj) => Destroy(obj);

        public static Object Instantiate(Object original) => Clone.Copy(original, null, null, null);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) =>
            Clone.Copy(original, position, rotation, null);
        public static Object Instantiate(Object original, Transform parent) => Clone.Copy(original, null, null, parent);
        public static T Instantiate<T>(T original) where T : Object => (T)Clone.Copy(original, null, null, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            (T)Clone.Copy(original, position, rotation, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Clone.Copy(original, null, null, parent);

        // Components on active scene objects, in creation order (disabled behaviours included).
        internal static IEnumerable<Component> SceneComponents(Type type, bool includeInactive)
        {
            foreach (var go in Engine.gameObjects.ToArray())
            {
                if (go.destroyed || !go.InScene || !includeInactive && !go.activeInHierarchy) continue;
                foreach (var c in go.components.ToArray())
                    if (!c.destroyed && type.IsInstanceOfType(c)) yield return c;
            }
        }

        public static T FindObjectOfType<T>() => (T)(object)FindObjectOfType(typeof(T));
        /// <summary>
        /// Only components are searched in this stub, so asking for GameObject or another
        /// non-component type gives null; Unity's FindObjectOfType also finds GameObjects.
        /// </summary>
        public static Object FindObjectOfType(Type type) => SceneComponents(type, false).FirstOrDefault();
        public static T[] FindObjectsOfType<T>(bool includeInactive = false) =>
            SceneComponents(typeof(T), includeInactive).Cast<T>().ToArray();
    }

    public sealed class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> components = new List<Component>();
        [NonSerialized] internal bool isPrefab;
        [NonSerialized] bool _active = true;
        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            this.components.Add(new Transform { gameObject = this });
            Engine.gameObjects.Add(this);
            foreach (var t in components) AddComponent(t);
        }
        internal GameObject(string name, bool prefab) : this(name) { isPrefab = prefab; }
        internal void SetActiveRaw(bool value) => _active = value;

        public GameObject gameObject => this;
        public Transform transform => (Transform)components[0];
        public bool activeSelf => _active;
        public bool activeInHierarchy => _active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        internal bool InScene => !transform.root.gameObject.isPrefab;
        internal bool Live => !destroyed && activeInHierarchy && InScene;
        public bool CompareTag(string t) => tag == t;

        public void SetActive(bool value)
        {
            if (_active == value) return;
            var before = transform.SelfAndDescendants().Select(t => (t.gameObject, t.gameObject.Live)).ToList();
            _active = value;
            foreach (var (go, was) in before)
            {
                bool now = go.Live;
                if (now == was) continue;
                foreach (var c in go.components.ToArray())
                    if (now) c.Activate(); else c.Deactivate(true);
            }
        }

        /// <summary>
        /// Only each object's own name is compared in this stub; Unity treats a name that contains
        /// '/' as a path through the hierarchy.
        /// </summary>
        public static GameObject Find(string name) =>
            Engine.gameObjects.FirstOrDefault(g => !g.destroyed && g.name == name && g.activeInHierarchy && g.InScene);
        /// <summary>
        /// A tag that is not defined gives null in this stub, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) =>
            Engine.gameObjects.FirstOrDefault(g => !g.destroyed && g.tag == tag && g.activeInHierarchy && g.InScene);

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            if (type == typeof(RectTransform)) return transform as RectTransform ?? transform.ToRect();
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (!rc.m_Type0.IsAssignableFrom(type) && GetComponent(rc.m_Type0) == null) AddComponent(rc.m_Type0);
            var c = AddRaw(type);
            if (c is MonoBehaviour mb) Engine.behaviours.Add(mb);
            if (Live) c.Activate();
            return c;
        }

        internal Component AddRaw(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (var c in components) if (c is T t) return t;
            return default;
        }
        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();
        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) =>
            transform.SelfAndDescendants().Where(t => includeInactive || t.gameObject.activeInHierarchy)
                .SelectMany(t => t.gameObject.components.OfType<T>()).ToArray();
        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parent)
                if (t.gameObject.activeInHierarchy && t.gameObject.GetComponent<T>() is T c && c != null) return c;
            return default;
        }
    }

    public class Component : Object
    {
        [NonSerialized] GameObject _go;
        public GameObject gameObject { get => _go; internal set => _go = value; }
        public Transform transform => _go.transform;
        public override string name { get => _go.name; set => _go.name = value; }
        public string tag { get => _go.tag; set => _go.tag = value; }
        public bool CompareTag(string t) => _go.tag == t;
        public T GetComponent<T>() => _go.GetComponent<T>();
        public Component GetComponent(Type type) => _go.GetComponent(type);
        public T[] GetComponents<T>() => _go.GetComponents<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => _go.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => _go.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => _go.GetComponentInParent<T>();
        internal virtual void Activate() { }
        internal virtual void Deactivate(bool stopCoroutines) { }
    }

    public class Transform : Component, IEnumerable
    {
        [NonSerialized] internal Transform _parent;
        [NonSerialized] internal List<Transform> children = new List<Transform>();
        internal Vector3 lp, ls = Vector3.one;
        internal Quaternion lr = Quaternion.identity;

        public Transform parent { get => _parent; set => SetParent(value, true); }
        public Transform root { get { var t = this; while (t._parent != null) t = t._parent; return t; } }
        public int childCount => children.Count;
        public Transform GetChild(int i) => children[i];
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
        public Transform Find(string n)
        {
            var parts = n.Split('/');
            Transform t = this;
            foreach (var p in parts) { t = t.children.FirstOrDefault(c => c.name == p); if (t == null) return null; }
            return t;
        }
        /// <summary>
        /// A root object always reports 0 in this stub, and SetSiblingIndex leaves it in place;
        /// Unity orders root objects within their scene.
        /// </summary>
        public int GetSiblingIndex() => _parent == null ? 0 : _parent.children.IndexOf(this);
        public void SetSiblingIndex(int i)
        {
            if (_parent == null) return;
            _parent.children.Remove(this);
            _parent.children.Insert(Math.Clamp(i, 0, _parent.children.Count), this);
        }

        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == _parent) return;
            Vector3 pos = position, sc = lossyScale; Quaternion rot = rotation;
            var before = gameObject.transform.SelfAndDescendants().Select(t => (t.gameObject, t.gameObject.Live)).ToList();
            _parent?.children.Remove(this);
            _parent = p;
            p?.children.Add(this);
            if (worldPositionStays)
            {
                rotation = rot; position = pos;
                var ps = p == null ? Vector3.one : p.lossyScale;
                ls = new Vector3(Div(sc.x, ps.x), Div(sc.y, ps.y), Div(sc.z, ps.z));
            }
            foreach (var (go, was) in before)
            {
                bool now = go.Live;
                if (now != was)
                    foreach (var c in go.components.ToArray())
                        if (now) c.Activate(); else c.Deactivate(true);
            }
        }

        static float Div(float a, float b) => b == 0 ? 0 : a / b;

        internal IEnumerable<Transform> SelfAndDescendants()
        {
            yield return this;
            foreach (var c in children.ToArray())
                foreach (var d in c.SelfAndDescendants()) yield return d;
        }

        public Vector3 localPosition { get => lp; set => lp = value; }
        public Vector3 localScale { get => ls; set => ls = value; }
        public Vector3 position
        {
            get => _parent == null ? lp : _parent.TransformPoint(lp);
            set => lp = _parent == null ? value : _parent.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get => _parent == null ? lr : _parent.rotation * lr;
            set => lr = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value;
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        // Along the object's own axes, as Unity's: a turned child takes the parent's scale of the
        // axis it lies along (turned 90 degrees, its x stretches with the parent's y).
        public Vector3 lossyScale
        {
            get
            {
                if (_parent == null) return ls;
                Vector3 ps = _parent.lossyScale;
                if (lr.w == 1f) return Vector3.Scale(ps, ls);
                float Along(Vector3 axis) { var a = lr * axis; return a.x * a.x * ps.x + a.y * a.y * ps.y + a.z * a.z * ps.z; }
                return new Vector3(ls.x * Along(Vector3.right), ls.y * Along(Vector3.up), ls.z * Along(Vector3.forward));
            }
        }
        public Vector3 right => rotation * Vector3.right;

        public Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            var v = Quaternion.Inverse(rotation) * (p - position);
            var s = lossyScale;
            return new Vector3(Div(v.x, s.x), Div(v.y, s.y), Div(v.z, s.z));
        }

        // Along the object's own axes, as Unity's default Space.Self.
        public void Translate(Vector3 t) => position += rotation * t;

        // Turns this plain Transform into a RectTransform (AddComponent<RectTransform>()).
        internal RectTransform ToRect()
        {
            var r = new RectTransform { gameObject = gameObject, lp = lp, lr = lr, ls = ls, _parent = _parent, children = children };
            if (_parent != null) _parent.children[_parent.children.IndexOf(this)] = r;
            foreach (var c in children) c._parent = r;
            gameObject.components[0] = r;
            destroyed = true;
            return r;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta = new Vector2(100, 100);
    }
}
