// Stand-in for the Unity engine (UnityEngine): the frame loop, messages, coroutines, Invoke, mouse and visibility.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> gameObjects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        internal static long fixedSteps;
        static double fixedAcc;
        static GameObject hover, pressed;
        static Vector3 lastMouse = new Vector3(float.NaN, 0, 0);

        public static event Action OnUpdate;
        public static event Action OnReset;

        internal sealed class Invocation
        {
            internal readonly MonoBehaviour target; internal readonly string method;
            internal readonly double due;
            internal Invocation(MonoBehaviour target, string method, float time)
            { this.target = target; this.method = method; due = Time.timeD + time; }
        }

        // A GameObject outside the scene (a prefab asset): no messages, not found; Instantiate makes live copies.
        public static GameObject Prefab(string name) => new GameObject(name, true);

        public static void Reset()
        {
            foreach (var go in gameObjects) { go.destroyed = true; foreach (var c in go.components) c.destroyed = true; }
            gameObjects.Clear(); behaviours.Clear(); destroyQueue.Clear();
            coroutines.Clear(); invokes.Clear();
            fixedSteps = 0; fixedAcc = 0; hover = pressed = null; lastMouse = new Vector3(float.NaN, 0, 0);
            Time.Reset(); Input.Reset(); Debug.Lines.Clear(); Physics2D.Reset(); Handheld.Played.Clear();
            OnReset?.Invoke();
        }

        public static void Run(int frames) { for (int i = 0; i < frames; i++) Step(); }

        public static void Step()
        {
            Time.BeginFrame();
            Mouse();
            foreach (var mb in behaviours.ToArray())
                if (!mb.started && mb.awoken && mb.enabled && !mb.destroyed && mb.gameObject.Live)
                { mb.started = true; Send(mb, "Start"); }
            fixedAcc += Time.deltaTime;
            while (fixedAcc >= Time.fixedDeltaTime - 1e-9)
            {
                fixedAcc -= Time.fixedDeltaTime;
                Time.inFixed = true;
                Each("FixedUpdate");
                Physics2D.Step(Time.fixedDeltaTime);
                Time.inFixed = false;
                fixedSteps++;
                RunCoroutines(c => c.wait is WaitForFixedUpdate && fixedSteps > c.mark);
            }
            Each("Update");
            OnUpdate?.Invoke();
            RunCoroutines(FrameReady);
            RunInvokes();
            Each("LateUpdate");
            Visibility();
            RunCoroutines(c => c.wait is WaitForEndOfFrame);
            DestroyPending();
            Input.EndFrame();
        }

        // Tells every behaviour that the application gained or lost focus.
        public static void SetApplicationFocus(bool focus)
        {
            foreach (var mb in behaviours.ToArray())
                if (!mb.destroyed && mb.gameObject.Live) Send(mb, "OnApplicationFocus", focus);
        }

        static void Each(string message)
        {
            foreach (var mb in behaviours.ToArray())
                if (mb.started && mb.enabled && !mb.destroyed && mb.gameObject.Live) Send(mb, message);
        }

        // ---- messages ----
        static MethodInfo Find(Type type, string name, int argc)
        {
            if (methods.TryGetValue((type, name, argc), out var m)) return m;
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (var t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethods(flags).FirstOrDefault(x => x.Name == name && (x.GetParameters().Length == argc || x.GetParameters().Length == 0));
            return methods[(type, name, argc)] = m;
        }

        internal static bool Has(MonoBehaviour mb, string name, int argc) => Find(mb.GetType(), name, argc) != null;

        // Calls the most derived method of that name (private too); one returning IEnumerator runs as a coroutine.
        internal static object Send(MonoBehaviour mb, string name, params object[] args)
        {
            var m = Find(mb.GetType(), name, args.Length);
            if (m == null) return null;
            object r;
            try { r = m.Invoke(mb, m.GetParameters().Length == 0 ? null : args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); return null; }
            return r is IEnumerator routine ? StartCoroutine(mb, routine, name) : r;
        }

        // Sends to every behaviour on the object (physics, mouse and render messages).
        internal static void SendAll(GameObject go, string name, params object[] args)
        {
            foreach (var mb in go.components.OfType<MonoBehaviour>().ToArray())
                if (!mb.destroyed && !go.destroyed && go.Live) Send(mb, name, args);
        }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine, string method)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (!mb.gameObject.Live)
            {
                Debug.LogError($"Coroutine couldn't be started because the the game object '{mb.name}' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = mb, routine = routine, method = method };
            co.stack.Push(routine);
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        static void Advance(Coroutine co)
        {
            while (!co.done)
            {
                var top = co.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); Finish(co); return; }
                if (co.done) return;
                if (!moved)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) Finish(co);
                    continue;
                }
                var cur = top.Current;
                if (cur is IEnumerator nested) { co.stack.Push(nested); continue; }
                co.wait = cur;
                if (cur is WaitForSeconds w) co.resumeAt = Time.timeD + w.seconds;
                co.mark = cur is WaitForFixedUpdate ? fixedSteps : Time.frameCount;
                return;
            }
        }

        static void Finish(Coroutine co) { co.done = true; coroutines.Remove(co); }

        static bool FrameReady(Coroutine c) => c.wait switch
        {
            WaitForFixedUpdate _ => false,
            WaitForEndOfFrame _ => false,
            WaitForSeconds _ => Time.frameCount > c.mark && Time.timeD >= c.resumeAt - 1e-9,
            Coroutine other => other.done,
            _ => Time.frameCount > c.mark,
        };

        static void RunCoroutines(Func<Coroutine, bool> ready)
        {
            foreach (var co in coroutines.ToArray())
            {
                if (co.done) continue;
                if (co.owner.destroyed || !co.owner.gameObject.Live) { Finish(co); continue; }
                if (ready(co)) Advance(co);
            }
        }

        internal static void StopCoroutines(MonoBehaviour mb, Func<Coroutine, bool> which)
        {
            foreach (var co in coroutines.ToArray())
                if (co.owner == mb && which(co)) Finish(co);
        }

        static void RunInvokes()
        {
            foreach (var inv in invokes.ToArray())
            {
                if (!invokes.Contains(inv)) continue;
                if (inv.target.destroyed) { invokes.Remove(inv); continue; }
                if (Time.timeD < inv.due - 1e-9) continue;
                invokes.Remove(inv);
                if (Find(inv.target.GetType(), inv.method, 0) == null)
                    Debug.LogError($"Trying to Invoke method: {inv.target.GetType().Name}.{inv.method} couldn't be called.");
                else Send(inv.target, inv.method);
            }
        }

        // ---- destruction ----
        static void DestroyPending()
        {
            while (destroyQueue.Count > 0)
            {
                var obj = destroyQueue[0];
                destroyQueue.RemoveAt(0);
                DestroyNow(obj);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (Object.IsNull(obj)) return;
            // Anything that is neither a GameObject nor a non-Transform component, a Transform
            // included, falls to the last branch and is only flagged destroyed; Unity refuses to
            // destroy a Transform and logs an error.
            if (obj is GameObject go)
            {
                var all = go.transform.SelfAndDescendants().Reverse().ToList();
                foreach (var t in all)
                    foreach (var mb in t.gameObject.components.OfType<MonoBehaviour>().ToArray())
                        Farewell(mb);
                go.transform._parent?.children.Remove(go.transform);
                go.transform._parent = null;
                foreach (var t in all)
                {
                    t.gameObject.destroyed = true;
                    foreach (var c in t.gameObject.components) c.destroyed = true;
                    gameObjects.Remove(t.gameObject);
                    behaviours.RemoveAll(b => b.gameObject == t.gameObject);
                }
            }
            else if (obj is Component c && !(c is Transform))
            {
                if (c is MonoBehaviour mb) { Farewell(mb); behaviours.Remove(mb); }
                c.gameObject.components.Remove(c);
                c.destroyed = true;
            }
            else obj.destroyed = true;
        }

        static void Farewell(MonoBehaviour mb)
        {
            if (mb.destroyed || !mb.awoken || !mb.gameObject.InScene) return;
            if (mb.enabled && mb.gameObject.activeInHierarchy) Send(mb, "OnDisable");
            Send(mb, "OnDestroy");
        }

        // ---- mouse: OnMouseEnter/Down/Up to the collider under the pointer (the messages scripts have) ----
        static void Mouse()
        {
            bool pressing = Input.GetMouseButtonDown(0) || Input.GetMouseButtonUp(0);
            if (Input.mousePosition.Equals(lastMouse) && !pressing && (hover == null || hover.Live)) { MouseButtons(hover); return; }
            lastMouse = Input.mousePosition;
            var cam = Camera.main;
            if (cam == null) return;
            Vector2 w = cam.ScreenToWorldPoint(Input.mousePosition);
            Collider2D best = null;
            foreach (var col in Physics2D.Colliders())
            {
                if (col.gameObject.layer == 2 || !col.Box().Contains(w)) continue;
                if (best == null || col.transform.position.z <= best.transform.position.z) best = col;
            }
            var hit = best?.gameObject;
            // Only OnMouseEnter, OnMouseDown and OnMouseUp are sent: unlike Unity, leaving a
            // collider sends no OnMouseExit, and OnMouseOver, OnMouseDrag and OnMouseUpAsButton
            // never come.
            if (hover != hit)
            {
                hover = hit;
                if (hit) SendAll(hit, "OnMouseEnter");
            }
            MouseButtons(hit);
        }

        static void MouseButtons(GameObject hit)
        {
            if (Input.GetMouseButtonDown(0) && hit) { pressed = hit; SendAll(hit, "OnMouseDown"); }
            if (Input.GetMouseButtonUp(0) && pressed)
            {
                var p = pressed; pressed = null;
                SendAll(p, "OnMouseUp");
            }
        }

        // ---- visibility against the main camera's view ----
        static void Visibility()
        {
            var cam = Camera.main;
            Bounds view = cam != null ? cam.ViewBounds() : default;
            foreach (var go in gameObjects.ToArray())
                for (int i = 0; i < go.components.Count; i++)
                {
                    if (!(go.components[i] is Renderer r) || go.destroyed || !go.InScene) continue;
                    if (!go.activeInHierarchy) { r.visible = false; continue; }
                    // Only Camera.main decides visibility here, and OnWillRenderObject comes once
                    // a frame; in Unity any camera that renders the object counts, the editor's
                    // Scene view included, and OnWillRenderObject comes once per such camera.
                    bool vis = r.enabled && cam != null && r.bounds.Intersects(view);
                    if (vis != r.visible)
                    {
                        r.visible = vis;
                        SendAll(go, vis ? "OnBecameVisible" : "OnBecameInvisible");
                    }
                    if (vis) SendAll(go, "OnWillRenderObject");
                }
        }
    }
}
