// Stand-in for the Unity engine (UnityEngine): plain 2D physics with axis-aligned boxes.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    internal struct Box
    {
        public float minX, minY, maxX, maxY;
        public Box(Vector2 c, float hx, float hy) { minX = c.x - hx; maxX = c.x + hx; minY = c.y - hy; maxY = c.y + hy; }
        public Vector2 center => new Vector2((minX + maxX) / 2, (minY + maxY) / 2);
        public bool Contains(Vector2 p) => p.x >= minX && p.x <= maxX && p.y >= minY && p.y <= maxY;
        public Box Moved(Vector2 d) => new Box { minX = minX + d.x, maxX = maxX + d.x, minY = minY + d.y, maxY = maxY + d.y };
        public float OverlapX(Box b) => Math.Min(maxX, b.maxX) - Math.Max(minX, b.minX);
        public float OverlapY(Box b) => Math.Min(maxY, b.maxY) - Math.Max(minY, b.minY);
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        internal virtual Vector2 HalfSize => Vector2.zero;

        public Rigidbody2D attachedRigidbody
        {
            get
            {
                for (var t = transform; t != null; t = t.parent)
                    if (t.GetComponent<Rigidbody2D>() is Rigidbody2D rb) return rb;
                return null;
            }
        }

        // World axis-aligned box: offset and size through the transform's scale and rotation.
        internal Box Box()
        {
            var t = transform;
            Vector3 s = t.lossyScale, p = t.position;
            var rot = t.rotation;
            var h = HalfSize;
            // A rotated collider is wrapped in the world axis-aligned box around it, so it
            // collides and is hit as that box, unlike Unity, where a box collider turns with its
            // transform.
            if (rot.w == 1f)
                return new Box(new Vector2(p.x + offset.x * s.x, p.y + offset.y * s.y), Math.Abs(h.x * s.x), Math.Abs(h.y * s.y));
            var ax = rot * new Vector3(h.x * s.x, 0, 0);
            var ay = rot * new Vector3(0, h.y * s.y, 0);
            return new Box(p + rot * Vector3.Scale(s, offset), Math.Abs(ax.x) + Math.Abs(ay.x), Math.Abs(ax.y) + Math.Abs(ay.y));
        }

        public Bounds bounds
        {
            get
            {
                var b = Box();
                return new Bounds(new Vector3(b.center.x, b.center.y, transform.position.z), new Vector3(b.maxX - b.minX, b.maxY - b.minY, 0));
            }
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        internal override Vector2 HalfSize => size / 2;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        /// <summary>
        /// A circle acts as its bounding square here, unlike Unity, where the collider is a true
        /// circle, so a point near a corner of the square touches it here but not in Unity.
        /// </summary>
        internal override Vector2 HalfSize => new Vector2(radius, radius);
    }

    [Flags]
    public enum RigidbodyConstraints2D
    {
        None = 0, FreezePositionX = 1, FreezePositionY = 2, FreezeRotation = 4,
        FreezePosition = 3, FreezeAll = 7
    }

    /// <summary>
    /// No rotation is simulated in this stub: the body has no angular velocity or inertia, so
    /// FreezeRotation changes nothing, unlike Unity, where a body turns under torque and contacts.
    /// </summary>
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1f;
        public float mass = 1f;
        public bool isKinematic;
        public RigidbodyConstraints2D constraints;
        [NonSerialized] internal Vector2 force, lastVelocity, moved;

        public Vector2 position
        {
            get => transform.position;
            set => transform.position = new Vector3(value.x, value.y, transform.position.z);
        }
        // A force for the next physics step (Unity's ForceMode2D.Force).
        public void AddForce(Vector2 f) { if (!isKinematic) force += f; }
    }

    public struct ContactPoint2D
    {
        public Vector2 point, normal;
    }

    public class Collision2D
    {
        public Collider2D collider;
        public Vector2 relativeVelocity;
        public ContactPoint2D[] contacts;
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point, normal;
        public float distance;
        public Transform transform => collider != null ? collider.transform : null;
        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public struct LayerMask
    {
        static readonly string[] names = new string[32];
        static LayerMask()
        {
            names[0] = "Default"; names[1] = "TransparentFX"; names[2] = "Ignore Raycast"; names[4] = "Water"; names[5] = "UI";
            // Layers 8 to 12 have fixed names in this stub, where Unity reads user layers from the
            // project's settings; any other name gives -1, as in Unity.
            names[8] = "Platforms"; names[9] = "Players"; names[10] = "Enemies"; names[11] = "OneWayPlatforms"; names[12] = "Projectiles";
        }
        public int value;
        public static implicit operator int(LayerMask m) => m.value;
        public static implicit operator LayerMask(int v) => new LayerMask { value = v };
        public static int NameToLayer(string name) => Array.IndexOf(names, name);
    }

    public static class Physics2D
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        public static Vector2 gravity = new Vector2(0, -9.81f);
        const float Skin = 0.02f;
        static Dictionary<(int, int), (Collider2D a, Collider2D b, bool trigger)> contacts = new Dictionary<(int, int), (Collider2D, Collider2D, bool)>();

        internal static void Reset() { contacts.Clear(); gravity = new Vector2(0, -9.81f); }

        internal static List<Collider2D> Colliders()
        {
            var list = new List<Collider2D>();
            foreach (var go in Engine.gameObjects)
                if (!go.destroyed && go.Live)
                    foreach (var c in go.components)
                        if (c is Collider2D col && col.enabled) list.Add(col);
            return list;
        }

        internal static void Step(float dt)
        {
            var cols = Colliders();
            var owner = cols.ToDictionary(c => c, c => c.attachedRigidbody);
            var bodies = owner.Values.Where(b => b != null).Distinct().ToList();
            foreach (var go in Engine.gameObjects)
                if (go.Live && go.GetComponent<Rigidbody2D>() is Rigidbody2D rb && !bodies.Contains(rb)) bodies.Add(rb);
            foreach (var rb in bodies) Integrate(rb, dt);
            var boxes = cols.ToDictionary(c => c, c => c.Box());
            foreach (var rb in bodies.Where(b => !b.isKinematic && (b.constraints & RigidbodyConstraints2D.FreezePosition) != RigidbodyConstraints2D.FreezePosition)) Resolve(rb, cols, owner, boxes);
            Contacts(cols, owner, boxes);
        }

        static void Integrate(Rigidbody2D rb, float dt)
        {
            var c = rb.constraints;
            if (!rb.isKinematic)
            {
                rb.velocity += (gravity * rb.gravityScale + rb.force / rb.mass) * dt;
                rb.force = Vector2.zero;
            }
            if ((c & RigidbodyConstraints2D.FreezePositionX) != 0) rb.velocity.x = 0;
            if ((c & RigidbodyConstraints2D.FreezePositionY) != 0) rb.velocity.y = 0;
            Vector2 from = rb.transform.position;
            if (rb.velocity != Vector2.zero) rb.position = from + rb.velocity * dt;
            rb.moved = (Vector2)rb.transform.position - from;
            rb.lastVelocity = rb.velocity;
        }

        // Pushes the body out of solid colliders along the axis it came in on (else the least overlap).
        static void Resolve(Rigidbody2D rb, List<Collider2D> cols, Dictionary<Collider2D, Rigidbody2D> owner, Dictionary<Collider2D, Box> boxes)
        {
            var own = cols.Where(c => !c.isTrigger && owner[c] == rb).ToList();
            if (own.Count == 0) return;
            var others = cols.Where(c => !c.isTrigger && owner[c] != rb).ToList();
            for (int pass = 0; pass < 3; pass++)
            {
                bool any = false;
                foreach (var oc in own)
                    foreach (var other in others)
                    {
                        Box a = boxes[oc], b = boxes[other];
                        float ox = a.OverlapX(b), oy = a.OverlapY(b);
                        if (ox <= 1e-5f || oy <= 1e-5f) continue;
                        var prev = a.Moved(-rb.moved);
                        // A ledge no higher than the contact skin is a step the body goes onto, not a wall.
                        bool step = b.maxY - a.minY <= Skin;
                        bool vertical = step || (prev.OverlapY(b) <= 1e-4f ? true : prev.OverlapX(b) <= 1e-4f ? false : oy <= ox);
                        Vector2 push;
                        if (vertical)
                        {
                            bool up = step || (prev.OverlapY(b) <= 1e-4f ? prev.minY >= b.maxY - 1e-4f : a.center.y >= b.center.y);
                            push = new Vector2(0, up ? b.maxY - a.minY : b.minY - a.maxY);
                            if (up ? rb.velocity.y < 0 : rb.velocity.y > 0) rb.velocity.y = 0;
                        }
                        else
                        {
                            bool right = prev.OverlapX(b) <= 1e-4f ? prev.minX >= b.maxX - 1e-4f : a.center.x >= b.center.x;
                            push = new Vector2(right ? b.maxX - a.minX : b.minX - a.maxX, 0);
                            if (right ? rb.velocity.x < 0 : rb.velocity.x > 0) rb.velocity.x = 0;
                        }
                        // Only this body moves out and loses its velocity into the other box,
                        // while the other body keeps its motion and mass plays no part, unlike
                        // Unity's solver, which shares the response between two dynamic bodies.
                        rb.position += push;
                        foreach (var c in own) boxes[c] = c.Box();
                        any = true;
                    }
                if (!any) break;
            }
        }

        static float Gap(Box a, Box b) => Math.Max(-a.OverlapX(b), -a.OverlapY(b));

        static void Contacts(List<Collider2D> cols, Dictionary<Collider2D, Rigidbody2D> owner, Dictionary<Collider2D, Box> boxes)
        {
            var now = new Dictionary<(int, int), (Collider2D a, Collider2D b, bool trigger)>();
            foreach (var a in cols)
            {
                var ra = owner[a];
                if (ra == null) continue;
                foreach (var b in cols)
                {
                    if (b == a) continue;
                    var rbb = owner[b];
                    if (rbb == ra) continue;
                    var key = a.id < b.id ? (a.id, b.id) : (b.id, a.id);
                    if (now.ContainsKey(key)) continue;
                    bool trigger = a.isTrigger || b.isTrigger;
                    if (!trigger && ra.isKinematic && (rbb == null || rbb.isKinematic)) continue;
                    float gap = Gap(boxes[a], boxes[b]);
                    if (trigger ? gap > 0.001f : gap > Skin) continue;
                    now[key] = a.id < b.id ? (a, b, trigger) : (b, a, trigger);
                }
            }
            var old = contacts;
            contacts = now;
            foreach (var p in now)
                Report(p.Value.a, p.Value.b, p.Value.trigger, old.ContainsKey(p.Key) ? "Stay" : "Enter", boxes);
            foreach (var p in old)
                if (!now.ContainsKey(p.Key)) Report(p.Value.a, p.Value.b, p.Value.trigger, "Exit", boxes);
        }

        static void Report(Collider2D a, Collider2D b, bool trigger, string phase, Dictionary<Collider2D, Box> boxes)
        {
            if (trigger)
            {
                Deliver(a, "OnTrigger" + phase + "2D", () => b);
                Deliver(b, "OnTrigger" + phase + "2D", () => a);
                return;
            }
            Deliver(a, "OnCollision" + phase + "2D", () => Collide(a, b, boxes));
            Deliver(b, "OnCollision" + phase + "2D", () => Collide(b, a, boxes));
        }

        // Sends to the collider's object and to its rigidbody's object (when that is another one).
        static void Deliver(Collider2D self, string message, Func<object> arg)
        {
            if (Object.IsNull(self) || !self.gameObject.Live) return;
            var targets = new List<GameObject> { self.gameObject };
            var rb = self.attachedRigidbody;
            if (rb != null && rb.gameObject != self.gameObject) targets.Add(rb.gameObject);
            object value = null;
            foreach (var go in targets)
                foreach (var mb in go.components.OfType<MonoBehaviour>().ToArray())
                    if (go.Live && Engine.Has(mb, message, 1)) Engine.Send(mb, message, value ??= arg());
        }

        static Collision2D Collide(Collider2D self, Collider2D other, Dictionary<Collider2D, Box> boxes)
        {
            Box a = boxes.TryGetValue(self, out var ba) ? ba : self.Box(), b = boxes.TryGetValue(other, out var bb) ? bb : other.Box();
            float x0 = Math.Max(a.minX, b.minX), x1 = Math.Min(a.maxX, b.maxX);
            float y0 = Math.Max(a.minY, b.minY), y1 = Math.Min(a.maxY, b.maxY);
            var point = new Vector2((x0 + x1) / 2, (y0 + y1) / 2);
            Vector2 normal = a.OverlapY(b) <= a.OverlapX(b)
                ? new Vector2(0, a.center.y >= b.center.y ? 1 : -1)
                : new Vector2(a.center.x >= b.center.x ? 1 : -1, 0);
            var ra = self.attachedRigidbody; var rb = other.attachedRigidbody;
            Vector2 va = ra != null ? ra.lastVelocity : Vector2.zero, vb = rb != null ? rb.lastVelocity : Vector2.zero;
            // One contact at the centre of the boxes' overlap with an axis-aligned normal, where
            // Unity gives the actual contact points and surface normals.
            return new Collision2D
            {
                collider = other, relativeVelocity = vb - va,
                contacts = new[] { new ContactPoint2D { point = point, normal = normal } },
            };
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity,
            int layerMask = DefaultRaycastLayers)
        {
            var dir = direction.normalized;
            var best = new RaycastHit2D();
            float bestT = float.PositiveInfinity;
            foreach (var col in Colliders())
            {
                // Triggers are always skipped in this stub, while Unity's raycast hits them when
                // Physics2D.queriesHitTriggers is on, as it is by default.
                if (col.isTrigger || (layerMask & 1 << col.gameObject.layer) == 0) continue;
                var b = col.Box();
                float tmin = 0, tmax = distance;
                Vector2 n = -dir;
                bool miss = false;
                for (int axis = 0; axis < 2 && !miss; axis++)
                {
                    float o = origin[axis], d = dir[axis], lo = axis == 0 ? b.minX : b.minY, hi = axis == 0 ? b.maxX : b.maxY;
                    if (Math.Abs(d) < 1e-8f) { if (o < lo || o > hi) miss = true; continue; }
                    float t1 = (lo - o) / d, t2 = (hi - o) / d;
                    var nn = axis == 0 ? new Vector2(-Math.Sign(d), 0) : new Vector2(0, -Math.Sign(d));
                    if (t1 > t2) (t1, t2) = (t2, t1);
                    if (t1 > tmin) { tmin = t1; n = nn; }
                    tmax = Math.Min(tmax, t2);
                    if (tmin > tmax) miss = true;
                }
                if (miss || tmin >= bestT) continue;
                bestT = tmin;
                best = new RaycastHit2D
                {
                    collider = col, point = origin + dir * tmin, normal = n, distance = tmin,
                };
            }
            return best;
        }
    }
}
