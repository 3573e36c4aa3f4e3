// Stand-in for the Unity engine's 2D physics (UnityEngine): plain box and circle colliders in world
// space (scale applied, rotation ignored), Rigidbody2D moved by velocity, gravity and drag each
// fixed step and stopped at solid colliders, the Physics2D queries with layer masks, and the
// collision and trigger messages as contacts begin, last and end.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode2D { Force, Impulse }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;
        public float mass = 1f;
        public float drag;
        public float angularDrag = 0.05f;
        public float gravityScale = 1f;
        public bool isKinematic;
        public bool fixedAngle;
        [NonSerialized] internal Vector2 force;
        [NonSerialized] internal float torque;

        public void AddForce(Vector2 f) => AddForce(f, ForceMode2D.Force);
        public void AddForce(Vector2 f, ForceMode2D mode)
        {
            if (isKinematic) return;
            if (mode == ForceMode2D.Impulse) velocity += f / mass;
            else force += f;
        }
        public void AddRelativeForce(Vector2 f) => AddForce(transform.TransformDirection(f));
        public void AddRelativeForce(Vector2 f, ForceMode2D mode) => AddForce(transform.TransformDirection(f), mode);
        public void AddTorque(float t) => AddTorque(t, ForceMode2D.Force);
        public void AddTorque(float t, ForceMode2D mode)
        {
            if (isKinematic) return;
            // An impulse torque is divided by mass here, and Simulate does the same with
            // accumulated torque; Unity divides torque by the body's rotational inertia, not its
            // mass.
            if (mode == ForceMode2D.Impulse) angularVelocity += t / mass * Mathf.Rad2Deg;
            else torque += t;
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        public Rigidbody2D attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    var rb = t.GetComponent<Rigidbody2D>();
                    if (rb) return rb;
                }
                return null;
            }
        }

        internal bool Live => Alive && enabled && gameObject.activeInHierarchy;
        internal Vector2 Center
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return (Vector2)transform.position + new Vector2(offset.x * s.x, offset.y * s.y);
            }
        }
        internal virtual (Vector2 min, Vector2 max) Box() => (Center, Center);
        internal virtual bool Contains(Vector2 p) { var (min, max) = Box(); return p.x >= min.x && p.x <= max.x && p.y >= min.y && p.y <= max.y; }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        public Vector2 center { get => offset; set => offset = value; }
        internal override (Vector2, Vector2) Box()
        {
            Vector3 s = transform.lossyScale;
            Vector2 half = new Vector2(Mathf.Abs(size.x * s.x), Mathf.Abs(size.y * s.y)) / 2;
            return (Center - half, Center + half);
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        public Vector2 center { get => offset; set => offset = value; }
        internal float WorldRadius { get { Vector3 s = transform.lossyScale; return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y)); } }
        internal override (Vector2, Vector2) Box()
        {
            Vector2 r = new Vector2(WorldRadius, WorldRadius);
            return (Center - r, Center + r);
        }
        internal override bool Contains(Vector2 p) => (p - Center).sqrMagnitude <= WorldRadius * WorldRadius;
    }

    /// <summary>An edge collider: its points are kept; it takes part in no contact here.</summary>
    public class EdgeCollider2D : Collider2D
    {
        public Vector2[] points = new Vector2[0];
    }

    /// <summary>A hinge joint: no joint is simulated.</summary>
    public class HingeJoint2D : Behaviour { }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point, normal;
        public float distance, fraction;
        public Transform transform => collider ? collider.transform : null;
        public Rigidbody2D rigidbody => collider ? collider.attachedRigidbody : null;
        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public struct ContactPoint2D
    {
        public Vector2 point, normal;
    }

    public class Collision2D
    {
        public Collider2D collider;
        public ContactPoint2D[] contacts;
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
    }

    public static class Physics
    {
        public static Vector3 gravity { get; set; } = new Vector3(0, -9.81f, 0);
    }

    public static class Physics2D
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        public static Vector2 gravity { get; set; } = new Vector2(0, -9.81f);
        const float Skin = 0.02f;
        static readonly HashSet<(Collider2D, Collider2D)> ignored = new HashSet<(Collider2D, Collider2D)>();
        static Dictionary<(Collider2D, Collider2D), bool> contacts = new Dictionary<(Collider2D, Collider2D), bool>();

        internal static void Reset() { ignored.Clear(); contacts.Clear(); }

        public static void IgnoreCollision(Collider2D a, Collider2D b) => IgnoreCollision(a, b, true);
        public static void IgnoreCollision(Collider2D a, Collider2D b, bool ignore)
        {
            if (a == null || b == null) return;
            if (ignore) { ignored.Add((a, b)); ignored.Add((b, a)); }
            else { ignored.Remove((a, b)); ignored.Remove((b, a)); }
        }

        static IEnumerable<Collider2D> Colliders(int mask) =>
            Object.FindObjectsOfType<Collider2D>().Where(c => c.Live && (mask & (1 << c.gameObject.layer)) != 0);

        // ---- queries ----

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) => Raycast(origin, direction, Mathf.Infinity);
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance) => Raycast(origin, direction, distance, DefaultRaycastLayers);
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask) =>
            RaycastAll(origin, direction, distance, layerMask).FirstOrDefault();
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction) => RaycastAll(origin, direction, Mathf.Infinity);
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance) => RaycastAll(origin, direction, distance, DefaultRaycastLayers);
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            Vector2 dir = direction.normalized;
            var hits = new List<RaycastHit2D>();
            foreach (Collider2D c in Colliders(layerMask))
            {
                RaycastHit2D? h = Cast(c, origin, dir, distance);
                if (h != null) hits.Add(h.Value);
            }
            return hits.OrderBy(h => h.distance).ToArray();
        }
        public static RaycastHit2D[] LinecastAll(Vector2 start, Vector2 end) => LinecastAll(start, end, DefaultRaycastLayers);
        public static RaycastHit2D[] LinecastAll(Vector2 start, Vector2 end, int layerMask)
        {
            float length = (end - start).magnitude;
            return RaycastAll(start, end - start, length, layerMask).Select(h => { h.fraction = length > 0 ? h.distance / length : 0; return h; }).ToArray();
        }

        static RaycastHit2D? Cast(Collider2D c, Vector2 o, Vector2 d, float max)
        {
            if (c.Contains(o)) return new RaycastHit2D { collider = c, point = o, normal = -d, distance = 0, fraction = 0 };
            float t; Vector2 n;
            if (c is CircleCollider2D circle)
            {
                Vector2 m = o - circle.Center;
                float r = circle.WorldRadius, b = Vector2.Dot(m, d), cc = m.sqrMagnitude - r * r, disc = b * b - cc;
                if (disc < 0 || d.sqrMagnitude == 0) return null;
                t = -b - Mathf.Sqrt(disc);
                if (t < 0) return null;
                n = (o + d * t - circle.Center).normalized;
            }
            else
            {
                var (min, max2) = c.Box();
                float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
                n = Vector2.zero;
                for (int axis = 0; axis < 2; axis++)
                {
                    float od = axis == 0 ? o.x : o.y, dd = axis == 0 ? d.x : d.y;
                    float lo = axis == 0 ? min.x : min.y, hi = axis == 0 ? max2.x : max2.y;
                    if (Mathf.Abs(dd) < 1e-8f) { if (od < lo || od > hi) return null; continue; }
                    float t1 = (lo - od) / dd, t2 = (hi - od) / dd;
                    Vector2 n1 = axis == 0 ? new Vector2(-1, 0) : new Vector2(0, -1);
                    if (t1 > t2) { (t1, t2) = (t2, t1); n1 = -n1; }
                    if (t1 > tmin) { tmin = t1; n = n1; }
                    tmax = Mathf.Min(tmax, t2);
                }
                if (tmin > tmax || tmin < 0) return null;
                t = tmin;
            }
            if (t > max) return null;
            return new RaycastHit2D { collider = c, point = o + d * t, normal = n, distance = t, fraction = float.IsInfinity(max) ? 0 : t / max };
        }

        public static Collider2D OverlapCircle(Vector2 point, float radius) => OverlapCircle(point, radius, DefaultRaycastLayers);
        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask) => OverlapCircleAll(point, radius, layerMask).FirstOrDefault();
        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius) => OverlapCircleAll(point, radius, DefaultRaycastLayers);
        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask) =>
            Colliders(layerMask).Where(c => CircleHits(c, point, radius)).ToArray();

        static bool CircleHits(Collider2D c, Vector2 p, float r)
        {
            if (c is CircleCollider2D circle) return (circle.Center - p).magnitude <= circle.WorldRadius + r;
            var (min, max) = c.Box();
            Vector2 q = new Vector2(Mathf.Clamp(p.x, min.x, max.x), Mathf.Clamp(p.y, min.y, max.y));
            return (q - p).sqrMagnitude <= r * r;
        }

        static bool Overlap(Collider2D a, Collider2D b, float skin)
        {
            if (a is CircleCollider2D ca) return CircleHits(b, ca.Center, ca.WorldRadius + skin);
            if (b is CircleCollider2D cb) return CircleHits(a, cb.Center, cb.WorldRadius + skin);
            var (amin, amax) = a.Box(); var (bmin, bmax) = b.Box();
            return amin.x <= bmax.x + skin && bmin.x <= amax.x + skin && amin.y <= bmax.y + skin && bmin.y <= amax.y + skin;
        }

        // ---- simulation ----

        internal static void Simulate(float dt)
        {
            var all = Object.FindObjectsOfType<Collider2D>().Where(c => c.Live && !(c is EdgeCollider2D)).ToList();
            foreach (Rigidbody2D rb in Object.FindObjectsOfType<Rigidbody2D>())
            {
                if (!rb.isKinematic)
                {
                    rb.velocity += (gravity * rb.gravityScale + rb.force / rb.mass) * dt;
                    rb.velocity *= 1f / (1f + rb.drag * dt);
                    rb.angularVelocity += rb.torque / rb.mass * Mathf.Rad2Deg * dt;
                    rb.angularVelocity *= 1f / (1f + rb.angularDrag * dt);
                }
                rb.force = Vector2.zero; rb.torque = 0;
                var own = all.Where(c => c.attachedRigidbody == rb).ToList();
                var solids = rb.isKinematic ? new List<Collider2D>() :
                    all.Where(c => !c.isTrigger && c.attachedRigidbody != rb && !Triggerish(c, own)).ToList();
                // Each axis moves on its own, and a blocked axis has its velocity set to zero, so
                // bodies neither bounce nor slide with friction; Unity solves both axes together
                // and applies bounciness and friction from the colliders' physics materials.
                MoveAxis(rb, own.Where(c => !c.isTrigger).ToList(), solids, 0, rb.velocity.x * dt);
                MoveAxis(rb, own.Where(c => !c.isTrigger).ToList(), solids, 1, rb.velocity.y * dt);
                if (!rb.fixedAngle && rb.angularVelocity != 0) rb.transform.Rotate(0, 0, rb.angularVelocity * dt);
            }
            SendContacts(all);
        }

        static bool Triggerish(Collider2D solid, List<Collider2D> own) => own.Any(o => ignored.Contains((o, solid)));

        static void MoveAxis(Rigidbody2D rb, List<Collider2D> own, List<Collider2D> solids, int axis, float delta)
        {
            if (delta == 0) return;
            Vector3 p = rb.transform.position;
            if (axis == 0) p.x += delta; else p.y += delta;
            rb.transform.position = p;
            foreach (Collider2D c in own)
                foreach (Collider2D s in solids)
                {
                    if (!Overlap(c, s, -1e-4f)) continue;
                    var (cmin, cmax) = c.Box(); var (smin, smax) = s.Box();
                    float push = delta > 0 ? (axis == 0 ? smin.x - cmax.x : smin.y - cmax.y) : (axis == 0 ? smax.x - cmin.x : smax.y - cmin.y);
                    // A body that entered this step stops at the face; one that was already in
                    // (a trigger turned solid) is pushed out on the side it is least inside, as
                    // the engine's solver does.
                    float across = axis == 0 ? Mathf.Min(cmax.y - smin.y, smax.y - cmin.y) : Mathf.Min(cmax.x - smin.x, smax.x - cmin.x);
                    if (Mathf.Abs(push) > Mathf.Abs(delta) + 1e-3f && Mathf.Abs(push) > across) continue;
                    p = rb.transform.position;
                    if (axis == 0) p.x += push; else p.y += push;
                    rb.transform.position = p;
                    Vector2 v = rb.velocity;
                    if (axis == 0) v.x = 0; else v.y = 0;
                    rb.velocity = v;
                }
        }

        static void SendContacts(List<Collider2D> all)
        {
            var now = new Dictionary<(Collider2D, Collider2D), bool>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider2D a = all[i], b = all[j];
                    Rigidbody2D ra = a.attachedRigidbody, rbb = b.attachedRigidbody;
                    // As in the engine, a contact needs a body that is neither static nor kinematic.
                    if (!Dynamic(ra) && !Dynamic(rbb) || ra == rbb || ignored.Contains((a, b))) continue;
                    bool trigger = a.isTrigger || b.isTrigger;
                    if (Overlap(a, b, trigger ? 0 : Skin)) now[(a, b)] = trigger;
                }
            foreach (var pair in now)
                Message(pair.Key.Item1, pair.Key.Item2, pair.Value, contacts.ContainsKey(pair.Key) ? "Stay2D" : "Enter2D");
            foreach (var pair in contacts)
                if (!now.ContainsKey(pair.Key) && pair.Key.Item1 && pair.Key.Item2 && pair.Key.Item1.Live && pair.Key.Item2.Live)
                    Message(pair.Key.Item1, pair.Key.Item2, pair.Value, "Exit2D");
            contacts = now;
        }

        static bool Dynamic(Rigidbody2D rb) => rb != null && !rb.isKinematic;

        static void Message(Collider2D a, Collider2D b, bool trigger, string kind)
        {
            if (trigger)
            {
                Deliver(a, "OnTrigger" + kind, b);
                Deliver(b, "OnTrigger" + kind, a);
                return;
            }
            Deliver(a, "OnCollision" + kind, MakeCollision(a, b));
            Deliver(b, "OnCollision" + kind, MakeCollision(b, a));
        }

        static Collision2D MakeCollision(Collider2D self, Collider2D other)
        {
            Vector2 n = (self.Center - other.Center).normalized;
            var (smin, smax) = self.Box(); var (omin, omax) = other.Box();
            Vector2 point = new Vector2((Mathf.Max(smin.x, omin.x) + Mathf.Min(smax.x, omax.x)) / 2, (Mathf.Max(smin.y, omin.y) + Mathf.Min(smax.y, omax.y)) / 2);
            // This stub reports one contact, at the middle of the overlap of the two bounding
            // boxes, with a normal along the line between the centres; Unity reports the solver's
            // actual contact points and surface normals.
            return new Collision2D { collider = other, contacts = new[] { new ContactPoint2D { point = point, normal = n } } };
        }

        // Sent to the collider's object and, where it differs, its rigidbody's.
        static void Deliver(Collider2D to, string message, object arg)
        {
            if (!to || !to.gameObject.activeInHierarchy) return;
            Engine.Send(to.gameObject, message, arg);
            Rigidbody2D rb = to.attachedRigidbody;
            if (rb && rb.gameObject != to.gameObject && rb.gameObject.activeInHierarchy) Engine.Send(rb.gameObject, message, arg);
        }
    }
}
