// Plain stand-in of part of the Unity engine: colliders, ray casts, overlap tests, Rigidbody velocity and the layer table (no collisions).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

    public struct RaycastHit
    {
        public Collider collider { get; set; }
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Transform transform => collider?.transform;
        public Rigidbody rigidbody => collider?.attachedRigidbody;
    }

    public struct LayerMask
    {
        static readonly string[] names = new string[32];
        static LayerMask()
        {
            names[0] = "Default"; names[1] = "TransparentFX"; names[2] = "Ignore Raycast"; names[4] = "Water"; names[5] = "UI";
            names[8] = "player"; names[9] = "dynamic_object"; names[10] = "zombie";
        }
        public int value { get; set; }
        public static implicit operator int(LayerMask m) => m.value;
        public static implicit operator LayerMask(int v) => new LayerMask { value = v };
        public static int NameToLayer(string layerName) => Array.IndexOf(names, layerName);
        public static string LayerToName(int layer) => layer >= 0 && layer < 32 ? names[layer] ?? "" : "";
        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (string n in layerNames) { int l = NameToLayer(n); if (l >= 0) mask |= 1 << l; }
            return mask;
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();
        public bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
        {
            hit = default;
            if (!Intersect(ray.origin, ray.direction.normalized, out float d, out Vector3 n) || d > maxDistance) return false;
            hit = new RaycastHit { collider = this, distance = d, point = ray.origin + ray.direction.normalized * d, normal = n };
            return true;
        }
        // World-space hit distance and normal of a ray (dir normalised); false when it misses.
        internal virtual bool Intersect(Vector3 o, Vector3 dir, out float dist, out Vector3 normal) { dist = 0; normal = Vector3.zero; return false; }
        internal virtual float Distance(Vector3 p) => float.PositiveInfinity;
        internal static float MaxAbs(float a, float b) => Math.Max(Math.Abs(a), Math.Abs(b));
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        internal override bool Intersect(Vector3 o, Vector3 dir, out float dist, out Vector3 normal)
        {
            dist = 0; normal = Vector3.zero;
            Transform t = transform;
            Vector3 lo = t.InverseTransformPoint(o) - center, ld = t.InverseTransformVector(dir);
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
            int axis = -1; float sign = 0;
            for (int i = 0; i < 3; i++)
            {
                float h = Math.Abs(size[i]) / 2;
                if (Math.Abs(ld[i]) < 1e-9f) { if (lo[i] < -h || lo[i] > h) return false; continue; }
                float t1 = (-h - lo[i]) / ld[i], t2 = (h - lo[i]) / ld[i];
                float s = -1;
                if (t1 > t2) { (t1, t2) = (t2, t1); s = 1; }
                if (t1 > tmin) { tmin = t1; axis = i; sign = s; }
                tmax = Math.Min(tmax, t2);
            }
            if (tmax < Math.Max(tmin, 0)) return false;
            if (tmin < 0) return false;
            dist = tmin;
            Vector3 ln = Vector3.zero; ln[axis] = sign;
            normal = t.TransformDirection(ln).normalized;
            return true;
        }
        internal override float Distance(Vector3 p)
        {
            Vector3 l = transform.InverseTransformPoint(p) - center, h = size / 2;
            Vector3 c = new Vector3(Mathf.Clamp(l.x, -h.x, h.x), Mathf.Clamp(l.y, -h.y, h.y), Mathf.Clamp(l.z, -h.z, h.z));
            return Vector3.Distance(p, transform.TransformPoint(c + center));
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        internal Vector3 WorldCenter => transform.TransformPoint(center);
        internal float WorldRadius { get { Vector3 s = transform.lossyScale; return radius * MaxAbs(MaxAbs(s.x, s.y), s.z); } }
        internal override bool Intersect(Vector3 o, Vector3 dir, out float dist, out Vector3 normal) =>
            Physics.RaySphere(o, dir, WorldCenter, WorldRadius, out dist, out normal);
        internal override float Distance(Vector3 p) => Math.Max(0, Vector3.Distance(p, WorldCenter) - WorldRadius);
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        public float height = 2f;
        public int direction = 1;
        // The capsule's core segment and radius in world space.
        void Segment(out Vector3 a, out Vector3 b, out float r)
        {
            Vector3 s = transform.lossyScale;
            float along = Math.Abs(s[direction]);
            r = radius * MaxAbs(s[(direction + 1) % 3], s[(direction + 2) % 3]);
            float half = Math.Max(height * along / 2 - r, 0);
            Vector3 axis = Vector3.zero; axis[direction] = 1;
            Vector3 c = transform.TransformPoint(center), d = transform.TransformDirection(axis).normalized;
            a = c - d * half; b = c + d * half;
        }
        internal override bool Intersect(Vector3 o, Vector3 dir, out float dist, out Vector3 normal)
        {
            Segment(out Vector3 a, out Vector3 b, out float r);
            dist = float.PositiveInfinity; normal = Vector3.zero;
            if (Distance(o) <= 0) return false;
            Vector3 ab = b - a;
            float len = ab.magnitude;
            if (len > 1e-6f)
            {
                Vector3 ax = ab / len, oc = o - a;
                Vector3 dp = dir - ax * Vector3.Dot(dir, ax), op = oc - ax * Vector3.Dot(oc, ax);
                float qa = Vector3.Dot(dp, dp), qb = 2 * Vector3.Dot(dp, op), qc = Vector3.Dot(op, op) - r * r;
                float disc = qb * qb - 4 * qa * qc;
                if (qa > 1e-9f && disc >= 0)
                {
                    float t = (-qb - (float)Math.Sqrt(disc)) / (2 * qa);
                    float along = Vector3.Dot(oc + dir * t, ax);
                    if (t >= 0 && along >= 0 && along <= len) { dist = t; Vector3 p = o + dir * t; normal = (p - (a + ax * along)).normalized; }
                }
            }
            foreach (Vector3 c in new[] { a, b })
                if (Physics.RaySphere(o, dir, c, r, out float d, out Vector3 n) && d < dist) { dist = d; normal = n; }
            return !float.IsPositiveInfinity(dist);
        }
        internal override float Distance(Vector3 p)
        {
            Segment(out Vector3 a, out Vector3 b, out float r);
            Vector3 ab = b - a;
            float t = ab.sqrMagnitude < 1e-9f ? 0 : Mathf.Clamp01(Vector3.Dot(p - a, ab) / ab.sqrMagnitude);
            return Math.Max(0, Vector3.Distance(p, a + ab * t) - r);
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1f;
        public bool isKinematic;
        public bool useGravity = true;
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            switch (mode)
            {
                case ForceMode.Force: velocity += force / mass * Time.deltaTime; break;
                case ForceMode.Acceleration: velocity += force * Time.deltaTime; break;
                case ForceMode.Impulse: velocity += force / mass; break;
                case ForceMode.VelocityChange: velocity += force; break;
            }
        }
        internal void Simulate(float dt)
        {
            if (isKinematic) return;
            if (useGravity) velocity += Physics.gravity * dt;
            transform.position += velocity * dt;
            // The scenes' floor is y = 0: a falling body comes to rest on it.
            if (useGravity && transform.position.y < 0 && velocity.y < 0) { transform.position = new Vector3(transform.position.x, 0, transform.position.z); velocity = Vector3.zero; }
        }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        public const int AllLayers = ~0;
        public static Vector3 gravity { get; set; } = new Vector3(0, -9.81f, 0);

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) =>
            Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);
        public static bool Raycast(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) =>
            Raycast(ray.origin, ray.direction, out _, maxDistance, layerMask);
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) =>
            Raycast(origin, direction, out _, maxDistance, layerMask);
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = default;
            RaycastHit[] all = RaycastAll(origin, direction, maxDistance, layerMask);
            if (all.Length == 0) return false;
            hitInfo = all[0];
            return true;
        }
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) =>
            RaycastAll(ray.origin, ray.direction, maxDistance, layerMask);
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            var hits = new List<RaycastHit>();
            var ray = new Ray(origin, direction);
            foreach (Collider c in Colliders(layerMask))
                if (c.Raycast(ray, out RaycastHit h, maxDistance)) hits.Add(h);
            return hits.OrderBy(h => h.distance).ToArray();
        }
        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers) =>
            Colliders(layerMask).Where(c => c.Distance(position) <= radius).ToArray();

        static IEnumerable<Collider> Colliders(int layerMask) =>
            Engine.FindAll(typeof(Collider), false).Cast<Collider>().Where(c => c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0);

        internal static bool RaySphere(Vector3 o, Vector3 dir, Vector3 c, float r, out float dist, out Vector3 normal)
        {
            dist = 0; normal = Vector3.zero;
            Vector3 oc = o - c;
            float b = Vector3.Dot(oc, dir), cc = Vector3.Dot(oc, oc) - r * r;
            if (cc <= 0) return false;
            float disc = b * b - cc;
            if (disc < 0 || b > 0) return false;
            dist = -b - (float)Math.Sqrt(disc);
            normal = (o + dir * dist - c).normalized;
            return true;
        }
    }
}
