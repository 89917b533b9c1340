// Plain stand-in of part of the Unity engine: box colliders, ray casts, Rigidbody velocity and the layer table (no collisions).
using System;

namespace UnityEngine
{
    public enum ForceMode { Impulse = 1, VelocityChange = 2 }

    public struct RaycastHit
    {
        public Collider collider { get; set; }
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
    }

    public struct LayerMask
    {
        /// <summary>
        /// Layer names are fixed in this table, whereas Unity reads the user layers from the
        /// project settings.
        /// </summary>
        static readonly string[] names = new string[32];
        static LayerMask()
        {
            names[0] = "Default"; names[1] = "TransparentFX"; names[2] = "Ignore Raycast"; names[4] = "Water"; names[5] = "UI";
            names[8] = "player"; names[9] = "dynamic_object"; names[10] = "zombie";
        }
        public static int NameToLayer(string layerName) => Array.IndexOf(names, layerName);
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
        internal bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
        {
            hit = default;
            if (!Intersect(ray.origin, ray.direction.normalized, out float d, out Vector3 n) || d > maxDistance) return false;
            hit = new RaycastHit { collider = this, distance = d, point = ray.origin + ray.direction.normalized * d, normal = n };
            return true;
        }
        // World-space hit distance and normal of a ray (dir normalised); false when it misses.
        internal virtual bool Intersect(Vector3 o, Vector3 dir, out float dist, out Vector3 normal) { dist = 0; normal = Vector3.zero; return false; }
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
    }

    public class Rigidbody : Component
    {
        Vector3 velocity;
        public bool isKinematic;
        // Every body has mass 1, so an impulse and a velocity change are alike.
        public void AddForce(Vector3 force, ForceMode mode) => velocity += force;
        internal void Simulate(float dt)
        {
            if (isKinematic) return;
            velocity += new Vector3(0, -9.81f, 0) * dt;
            transform.position += velocity * dt;
            // The scenes' floor is y = 0: a falling body comes to rest on it.
            if (transform.position.y < 0 && velocity.y < 0) { transform.position = new Vector3(transform.position.x, 0, transform.position.z); velocity = Vector3.zero; }
        }
    }

    public static class Physics
    {
        // The nearest hit of an enabled collider on the mask's layers.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            bool found = false;
            foreach (Collider c in Engine.FindAll(typeof(Collider), false))
                if (c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0 && c.Raycast(ray, out RaycastHit h, maxDistance) && (!found || h.distance < hitInfo.distance))
                {
                    hitInfo = h;
                    found = true;
                }
            return found;
        }
    }
}
