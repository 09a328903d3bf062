// Stand-in for the Unity engine (UnityEngine): Ray, RaycastHit, Bounds, Physics and the colliders (box, sphere).
using System;

namespace UnityEngine
{
    public struct Ray
    {
        public Vector3 origin, direction;

        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }

        public Vector3 GetPoint(float distance) { return origin + direction * distance; }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        internal Collider m_Collider;

        public Collider collider { get { return m_Collider; } }
    }

    public struct Bounds
    {
        public Vector3 center;
        public Vector3 extents;

        public Bounds(Vector3 center, Vector3 size) { this.center = center; extents = size * 0.5f; }

        public Vector3 size { get { return extents * 2f; } }

        /// <summary>The world-space box around this local box placed by t.</summary>
        internal static Bounds ToWorld(Transform t, Vector3 center, Vector3 size)
        {
            Vector3 e = size * 0.5f, lo = t.TransformPoint(center), hi = lo;
            for (int i = 0; i < 8; i++)
            {
                Vector3 p = t.TransformPoint(center + new Vector3((i & 1) == 0 ? -e.x : e.x, (i & 2) == 0 ? -e.y : e.y, (i & 4) == 0 ? -e.z : e.z));
                lo = new Vector3(Math.Min(lo.x, p.x), Math.Min(lo.y, p.y), Math.Min(lo.z, p.z));
                hi = new Vector3(Math.Max(hi.x, p.x), Math.Max(hi.y, p.y), Math.Max(hi.z, p.z));
            }
            return new Bounds((lo + hi) * 0.5f, hi - lo);
        }
    }

    public static class Physics
    {
        /// <summary>The nearest hit among the enabled colliders of active, non-prefab objects.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
        {
            hitInfo = new RaycastHit();
            bool found = false;
            foreach (GameObject go in PlayerLoop.SceneObjects)
            {
                if (!go.activeInHierarchy) continue;
                foreach (Collider c in go.GetComponents<Collider>())
                {
                    RaycastHit h;
                    if (c.Raycast(ray, out h, distance) && (!found || h.distance < hitInfo.distance))
                    {
                        hitInfo = h;
                        found = true;
                    }
                }
            }
            return found;
        }
    }

    public abstract class Collider : Component
    {
        public bool enabled = true;

        /// <summary>World-space box around the collider.</summary>
        public Bounds bounds { get { return WorldBounds(); } }

        internal virtual Bounds WorldBounds() { return new Bounds(transform.position, Vector3.zero); }
        internal abstract bool Intersect(Ray ray, float maxDistance, out RaycastHit hit);

        /// <summary>Tests the ray against this collider only (a disabled collider is never hit).</summary>
        public bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
        {
            hitInfo = new RaycastHit();
            if (!enabled || !Intersect(ray, distance, out hitInfo)) return false;
            hitInfo.m_Collider = this;
            return true;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = new Vector3(1f, 1f, 1f);

        internal override Bounds WorldBounds() { return Bounds.ToWorld(transform, center, size); }

        static float Axis(Vector3 v, int i) { return i == 0 ? v.x : i == 1 ? v.y : v.z; }

        /// <summary>The ray against the oriented box (any size may be 0); rays starting inside miss.</summary>
        internal override bool Intersect(Ray ray, float maxDistance, out RaycastHit hit)
        {
            hit = new RaycastHit();
            Transform t = transform;
            const float eps = 1e-5f;
            Vector3 o = t.InverseTransformPoint(ray.origin) - center;
            Vector3 d = t.InverseTransformPoint(ray.origin + ray.direction) - t.InverseTransformPoint(ray.origin); // local change per world unit
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                float oi = Axis(o, i), di = Axis(d, i), e = Math.Abs(Axis(size, i)) * 0.5f;
                if (Math.Abs(di) < 1e-9f)
                {
                    if (oi < -e - eps || oi > e + eps) return false;
                    continue;
                }
                float t1 = (-e - oi) / di, t2 = (e - oi) / di;
                if (t1 > t2) { float tmp = t1; t1 = t2; t2 = tmp; }
                if (t1 > tmin) tmin = t1;
                if (t2 < tmax) tmax = t2;
                if (tmin > tmax + eps) return false;
            }
            if (float.IsNegativeInfinity(tmin) || tmin < -eps || tmin > maxDistance) return false;
            if (tmin < 0f) tmin = 0f;
            hit.distance = tmin;
            hit.point = ray.GetPoint(tmin);
            return true;
        }
    }

    /// <summary>
    /// SphereCollider does not override WorldBounds here, so its bounds is a zero-size box at the
    /// transform position, while Unity's bounds enclose the whole sphere.
    /// </summary>
    public class SphereCollider : Collider
    {
        public float radius = 0.5f;

        internal override bool Intersect(Ray ray, float maxDistance, out RaycastHit hit)
        {
            hit = new RaycastHit();
            Transform t = transform;
            Vector3 c = t.position;
            float s = Math.Max((t.TransformPoint(Vector3.right) - c).magnitude,
                      Math.Max((t.TransformPoint(Vector3.up) - c).magnitude, (t.TransformPoint(Vector3.forward) - c).magnitude));
            float r = Math.Abs(radius) * s;
            Vector3 oc = ray.origin - c;
            float b = Vector3.Dot(oc, ray.direction), cc = Vector3.Dot(oc, oc) - r * r;
            float disc = b * b - cc;
            if (disc < 0f) return false;
            float dist = -b - (float)Math.Sqrt(disc);
            if (dist < 0f || dist > maxDistance) return false;   // behind, or the ray starts inside
            hit.distance = dist;
            hit.point = ray.GetPoint(dist);
            return true;
        }
    }
}
