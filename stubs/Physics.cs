// Stand-in for Unity's physics (UnityEngine.Physics, Collider, BoxCollider, SphereCollider, Collider2D,
// BoxCollider2D, Rigidbody, RaycastHit, LayerMask): colliders with world bounds from their transform,
// trigger enter/exit per fixed step, raycasts against those bounds, and Rigidbody integration (gravity,
// forces, torque). Plain, written from how the scripts call it.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using StandIn;

namespace UnityEngine
{
    public struct LayerMask
    {
        int mask;
        public int value { get => mask; set => mask = value; }
        public static implicit operator int(LayerMask m) => m.mask;
        public static implicit operator LayerMask(int i) => new LayerMask { mask = i };
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
    }

    /// <summary>A 3D collider: its world bounds come from the transform (position, rotation, lossy scale).</summary>
    public abstract class Collider : Component
    {
        internal bool enabledFlag = true;
        public bool enabled { get => enabledFlag; set => enabledFlag = value; }
        public bool isTrigger;
        public Rigidbody attachedRigidbody => go.GetComponentInParent<Rigidbody>();
        public abstract Bounds bounds { get; }

        /// <summary>Enabled, on an object that is active in the hierarchy and not destroyed.</summary>
        internal bool Live => this && enabledFlag && go != null && go.activeInHierarchy;

        /// <summary>Distance along the ray to where it enters this collider, or -1 when it misses
        /// (or starts inside, as Unity's raycasts ignore a collider they start in).</summary>
        internal virtual float RayEnter(Ray ray) => Physics.RayBox(ray, bounds);

        /// <summary>World-space axis-aligned box around a local box (center, size) of this transform.</summary>
        internal Bounds WorldBox(Vector3 center, Vector3 size)
        {
            Transform t = transform;
            Vector3 s = t.lossyScale;
            Quaternion r = t.rotation;
            Vector3 c = t.position + r * Vector3.Scale(s, center);
            Vector3 h = new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), Math.Abs(size.z * s.z)) * 0.5f;
            Vector3 ax = r * new Vector3(h.x, 0, 0), ay = r * new Vector3(0, h.y, 0), az = r * new Vector3(0, 0, h.z);
            Vector3 e = new Vector3(Math.Abs(ax.x) + Math.Abs(ay.x) + Math.Abs(az.x),
                Math.Abs(ax.y) + Math.Abs(ay.y) + Math.Abs(az.y), Math.Abs(ax.z) + Math.Abs(ay.z) + Math.Abs(az.z));
            return new Bounds(c, e * 2f);
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;
        public override Bounds bounds => WorldBox(center, size);
    }

    public class SphereCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;
        internal Vector3 worldCenter => transform.position + transform.rotation * Vector3.Scale(transform.lossyScale, center);
        internal float worldRadius
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
            }
        }
        public override Bounds bounds => new Bounds(worldCenter, Vector3.one * (2f * worldRadius));

        internal override float RayEnter(Ray ray)
        {
            Vector3 c = worldCenter, oc = ray.origin - c;
            float r = worldRadius;
            if (r <= 0 || oc.sqrMagnitude <= r * r) return -1;
            float b = Vector3.Dot(oc, ray.direction), disc = b * b - (oc.sqrMagnitude - r * r);
            if (disc < 0) return -1;
            float d = -b - (float)Math.Sqrt(disc);
            return d < 0 ? -1 : d;
        }
    }

    /// <summary>A 2D collider: bounds in the x/y plane from the transform; z is ignored for overlaps.</summary>
    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset = Vector2.zero;
        public abstract Bounds bounds { get; }
        internal bool Live => this && enabledFlag && go != null && go.activeInHierarchy;
        internal Vector3 WorldOffset => transform.position + transform.rotation * Vector3.Scale(transform.lossyScale, (Vector3)offset);
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        public override Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                float hx = Math.Abs(size.x * s.x) * 0.5f, hy = Math.Abs(size.y * s.y) * 0.5f;
                Vector3 ax = transform.rotation * new Vector3(hx, 0, 0), ay = transform.rotation * new Vector3(0, hy, 0);
                Vector3 e = new Vector3(Math.Abs(ax.x) + Math.Abs(ay.x), Math.Abs(ax.y) + Math.Abs(ay.y), 0);
                return new Bounds(WorldOffset, e * 2f);
            }
        }
    }

    /// <summary>A body moved by the physics step unless kinematic. Mass 1, no drag by default, as in Unity.</summary>
    public class Rigidbody : Component
    {
        public Vector3 velocity = Vector3.zero;
        public Vector3 angularVelocity = Vector3.zero;
        public float mass = 1f;
        public float drag = 0f;
        public float angularDrag = 0.05f;
        public float maxAngularVelocity = 7f;
        public bool useGravity = true;
        public bool isKinematic = false;
        // Velocity changes from AddForce/AddTorque, applied at the next physics step.
        internal Vector3 pendingVelocity = Vector3.zero;
        internal Vector3 pendingAngular = Vector3.zero;

        public void AddForce(Vector3 force)
        {
            if (isKinematic) return;
            pendingVelocity += Change(force);
        }
        public void AddTorque(Vector3 torque)
        {
            if (isKinematic) return;
            // Unit inertia per unit of mass: angular acceleration = torque / mass.
            pendingAngular += Change(torque);
        }

        // A force (Unity's default ForceMode.Force) acts over one physics step.
        Vector3 Change(Vector3 f) => f * (Time.fixedDeltaTime / (mass > 0 ? mass : 1f));

        internal void Step(float dt)
        {
            Vector3 dv = pendingVelocity, dw = pendingAngular;
            pendingVelocity = pendingAngular = Vector3.zero;
            if (isKinematic) return;
            velocity += dv;
            if (useGravity) velocity += Physics.gravity * dt;
            if (drag > 0) velocity *= 1f / (1f + drag * dt);
            transform.position += velocity * dt;

            angularVelocity += dw;
            if (angularDrag > 0) angularVelocity *= 1f / (1f + angularDrag * dt);
            float w = angularVelocity.magnitude;
            if (w > maxAngularVelocity) { angularVelocity *= maxAngularVelocity / w; w = maxAngularVelocity; }
            if (w > 1e-6f)
                transform.rotation = Quaternion.AngleAxis(w * dt * Mathf.Rad2Deg, angularVelocity / w) * transform.rotation;
        }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        static Vector3 gravityValue = new Vector3(0, -9.81f, 0);
        public static Vector3 gravity { get => gravityValue; set => gravityValue = value; }

        // Pairs that overlapped at the last step (never changed in place: each step stores a new set).
        static HashSet<Pair> touching3D = new HashSet<Pair>();
        static HashSet<Pair> touching2D = new HashSet<Pair>();

        /// <summary>The nearest enabled collider on an active object of a layer in the mask that the ray
        /// meets within maxDistance.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity,
            int layerMask = DefaultRaycastLayers)
        {
            hitInfo = default;
            float best = float.MaxValue;
            foreach (Collider c in Engine.Live<Collider>())
            {
                if (!c.Live || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
                float d = c.RayEnter(ray);
                if (d < 0 || d > maxDistance || d >= best) continue;
                best = d;
                hitInfo = new RaycastHit { collider = c, point = ray.GetPoint(d) };
            }
            return best < float.MaxValue;
        }

        /// <summary>Slab test: distance to where the ray enters the box, -1 on a miss or from inside.</summary>
        internal static float RayBox(Ray ray, Bounds b)
        {
            if (b.Contains(ray.origin)) return -1;
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                float o = ray.origin[i], d = ray.direction[i], lo = b.min[i], hi = b.max[i];
                if (Math.Abs(d) < 1e-9f)
                {
                    if (o < lo || o > hi) return -1;
                    continue;
                }
                float t1 = (lo - o) / d, t2 = (hi - o) / d;
                if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
                if (t1 > tmin) tmin = t1;
                if (t2 < tmax) tmax = t2;
                if (tmin > tmax) return -1;
            }
            return tmin < 0 ? -1 : tmin;
        }

        /// <summary>Called by the engine after the scripts' FixedUpdate: moves the bodies, then sends
        /// trigger enter/exit for pairs that began or stopped overlapping.</summary>
        internal static void FixedStep()
        {
            float dt = Time.fixedDeltaTime;
            foreach (Rigidbody rb in Engine.Live<Rigidbody>())
                if (rb && rb.gameObject.activeInHierarchy) rb.Step(dt);

            var live3 = new List<Collider>();
            foreach (Collider c in Engine.Live<Collider>()) if (c.Live) live3.Add(c);
            var now3 = Overlaps(live3, c => c.bounds, (a, b) => a.isTrigger || b.isTrigger, Touch3D, Body);
            touching3D = Report(touching3D, now3, "OnTriggerEnter", "OnTriggerExit", o => ((Collider)o).Live);

            var live2 = new List<Collider2D>();
            foreach (Collider2D c in Engine.Live<Collider2D>()) if (c.Live) live2.Add(c);
            var now2 = Overlaps(live2, c => c.bounds, (a, b) => a.isTrigger || b.isTrigger, (a, ba, b, bb) => true, c => c.gameObject);
            touching2D = Report(touching2D, now2, "OnTriggerEnter2D", "OnTriggerExit2D", o => ((Collider2D)o).Live);
        }

        // Colliders that move together (one body, or one object without a body) never trigger each other.
        static object Body(Collider c) => (object)c.attachedRigidbody ?? c.gameObject;

        static bool Touch3D(Collider a, Bounds ba, Collider b, Bounds bb)
        {
            var sa = a as SphereCollider;
            var sb = b as SphereCollider;
            if (sa != null && sa.worldRadius <= 0 || sb != null && sb.worldRadius <= 0) return false;
            if (sa != null && sb != null)
            {
                float r = sa.worldRadius + sb.worldRadius;
                return (sa.worldCenter - sb.worldCenter).sqrMagnitude <= r * r;
            }
            if (sa != null) return SphereBox(sa.worldCenter, sa.worldRadius, bb);
            if (sb != null) return SphereBox(sb.worldCenter, sb.worldRadius, ba);
            return true;
        }

        static bool SphereBox(Vector3 c, float r, Bounds b)
        {
            Vector3 lo = b.min, hi = b.max;
            Vector3 p = new Vector3(Mathf.Clamp(c.x, lo.x, hi.x), Mathf.Clamp(c.y, lo.y, hi.y), Mathf.Clamp(c.z, lo.z, hi.z));
            return (p - c).sqrMagnitude <= r * r;
        }

        /// <summary>Pairs whose bounds overlap (sweep along x), filtered by the shape test.</summary>
        static HashSet<Pair> Overlaps<T>(List<T> cols, Func<T, Bounds> boundsOf, Func<T, T, bool> wanted,
            Func<T, Bounds, T, Bounds, bool> touch, Func<T, object> owner) where T : Component
        {
            var items = new List<(T c, Bounds b, object o)>();
            foreach (T c in cols) items.Add((c, boundsOf(c), owner(c)));
            items.Sort((p, q) => p.b.min.x.CompareTo(q.b.min.x));
            var set = new HashSet<Pair>();
            for (int i = 0; i < items.Count; i++)
                for (int j = i + 1; j < items.Count && items[j].b.min.x <= items[i].b.max.x; j++)
                {
                    var a = items[i];
                    var b = items[j];
                    if (ReferenceEquals(a.o, b.o) || !wanted(a.c, b.c)) continue;
                    Bounds ba = a.b, bb = b.b;
                    bool is2D = a.c is Collider2D;
                    if (ba.min.y > bb.max.y || ba.max.y < bb.min.y) continue;
                    if (!is2D && (ba.min.z > bb.max.z || ba.max.z < bb.min.z)) continue;
                    if (touch(a.c, ba, b.c, bb)) set.Add(new Pair(a.c, b.c));
                }
            return set;
        }

        /// <summary>Sends enter for new pairs and exit for pairs that parted while both colliders are still
        /// live (a collider that is disabled, deactivated or destroyed leaves its pairs without an exit,
        /// as in Unity).</summary>
        static HashSet<Pair> Report(HashSet<Pair> before, HashSet<Pair> now, string enter, string exit, Func<Component, bool> live)
        {
            var exits = new List<Pair>();
            foreach (Pair p in before) if (!now.Contains(p) && live(p.a) && live(p.b)) exits.Add(p);
            var enters = new List<Pair>();
            foreach (Pair p in now) if (!before.Contains(p)) enters.Add(p);
            foreach (Pair p in exits) Send(p, exit);
            foreach (Pair p in enters) Send(p, enter);
            return now;
        }

        static void Send(Pair p, string message)
        {
            if (p.a && p.b) p.a.gameObject.SendMessage(message, p.b, SendMessageOptions.DontRequireReceiver);
            if (p.a && p.b) p.b.gameObject.SendMessage(message, p.a, SendMessageOptions.DontRequireReceiver);
        }

        /// <summary>An unordered pair of colliders, compared by reference.</summary>
        readonly struct Pair : IEquatable<Pair>
        {
            public readonly Component a, b;
            public Pair(Component a, Component b) { this.a = a; this.b = b; }
            public bool Equals(Pair o) =>
                ReferenceEquals(a, o.a) && ReferenceEquals(b, o.b) || ReferenceEquals(a, o.b) && ReferenceEquals(b, o.a);
            public override bool Equals(object o) => o is Pair p && Equals(p);
            public override int GetHashCode() => RuntimeHelpers.GetHashCode(a) ^ RuntimeHelpers.GetHashCode(b);
        }
    }
}
