// Stand-in for the Unity engine (UnityEngine): Ray, RaycastHit, Bounds, Physics and the colliders (box, sphere, mesh plane).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Ray
    {
        Vector3 m_Origin, m_Direction;

        public Ray(Vector3 origin, Vector3 direction) { m_Origin = origin; m_Direction = direction.normalized; }

        public Vector3 origin { get { return m_Origin; } set { m_Origin = value; } }
        public Vector3 direction { get { return m_Direction; } set { m_Direction = value.normalized; } }
        public Vector3 GetPoint(float distance) { return m_Origin + m_Direction * distance; }
        public override string ToString() { return "Origin: " + m_Origin + ", Dir: " + m_Direction; }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Vector3 normal;
        public float distance;
        internal Collider m_Collider;

        public Collider collider { get { return m_Collider; } }
        public Transform transform { get { return m_Collider != null ? m_Collider.transform : null; } }
    }

    public struct Bounds
    {
        public Vector3 center;
        public Vector3 extents;

        public Bounds(Vector3 center, Vector3 size) { this.center = center; extents = size * 0.5f; }

        public Vector3 size { get { return extents * 2f; } set { extents = value * 0.5f; } }
        public Vector3 min { get { return center - extents; } }
        public Vector3 max { get { return center + extents; } }

        /// <summary>Grows the box so it holds the point.</summary>
        public void Encapsulate(Vector3 point)
        {
            Vector3 lo = min, hi = max;
            lo = new Vector3(Math.Min(lo.x, point.x), Math.Min(lo.y, point.y), Math.Min(lo.z, point.z));
            hi = new Vector3(Math.Max(hi.x, point.x), Math.Max(hi.y, point.y), Math.Max(hi.z, point.z));
            center = (lo + hi) * 0.5f;
            extents = (hi - lo) * 0.5f;
        }

        /// <summary>The world-space box around this local box placed by t.</summary>
        internal static Bounds ToWorld(Transform t, Vector3 center, Vector3 size)
        {
            Vector3 e = size * 0.5f;
            Bounds b = new Bounds(t.TransformPoint(center), Vector3.zero);
            for (int i = 0; i < 8; i++)
                b.Encapsulate(t.TransformPoint(center + new Vector3((i & 1) == 0 ? -e.x : e.x, (i & 2) == 0 ? -e.y : e.y, (i & 4) == 0 ? -e.z : e.z)));
            return b;
        }

        public override string ToString() { return "Center: " + center + ", Extents: " + extents; }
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
                if (go == null || !go.activeInHierarchy) continue;
                foreach (Collider c in go.GetComponents<Collider>())
                {
                    RaycastHit h;
                    if (c != null && c.Raycast(ray, out h, distance) && (!found || h.distance < hitInfo.distance))
                    {
                        hitInfo = h;
                        found = true;
                    }
                }
            }
            return found;
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            return Raycast(ray, out hitInfo, float.PositiveInfinity);
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;

        /// <summary>World-space box around the collider.</summary>
        public Bounds bounds { get { return WorldBounds(); } }

        internal virtual Bounds WorldBounds() { return new Bounds(transform.position, Vector3.zero); }
        internal virtual bool Intersect(Ray ray, float maxDistance, out RaycastHit hit) { hit = new RaycastHit(); return false; }

        /// <summary>Tests the ray against this collider only (a disabled collider or inactive object is never hit).</summary>
        public bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
        {
            hitInfo = new RaycastHit();
            if (!enabled || gameObject == null || !gameObject.activeInHierarchy) return false;
            if (!Intersect(ray, distance, out hitInfo)) { hitInfo = new RaycastHit(); return false; }
            hitInfo.m_Collider = this;
            return true;
        }

        static float Axis(Vector3 v, int i) { return i == 0 ? v.x : i == 1 ? v.y : v.z; }

        /// <summary>Ray against an oriented box (local center/size, any size may be 0) placed by t; rays starting inside miss.</summary>
        internal static bool RayBox(Transform t, Vector3 center, Vector3 size, Ray ray, float maxDistance, out RaycastHit hit)
        {
            hit = new RaycastHit();
            const float eps = 1e-5f;
            Vector3 o = t.InverseTransformPoint(ray.origin) - center;
            Vector3 d = t.InverseTransformPoint(ray.origin + ray.direction) - t.InverseTransformPoint(ray.origin); // local change per world unit
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
            int axis = -1;
            float sign = 0f;
            for (int i = 0; i < 3; i++)
            {
                float oi = Axis(o, i), di = Axis(d, i), e = Math.Abs(Axis(size, i)) * 0.5f;
                if (Math.Abs(di) < 1e-9f)
                {
                    if (oi < -e - eps || oi > e + eps) return false;
                    continue;
                }
                float t1 = (-e - oi) / di, t2 = (e - oi) / di, s = -1f;
                if (t1 > t2) { float tmp = t1; t1 = t2; t2 = tmp; s = 1f; }
                if (t1 > tmin) { tmin = t1; axis = i; sign = s; }
                if (t2 < tmax) tmax = t2;
                if (tmin > tmax + eps) return false;
            }
            if (axis < 0 || tmin < -eps || tmin > maxDistance) return false;
            if (tmin < 0f) tmin = 0f;
            Vector3 n = new Vector3(axis == 0 ? sign : 0f, axis == 1 ? sign : 0f, axis == 2 ? sign : 0f);
            hit.distance = tmin;
            hit.point = ray.GetPoint(tmin);
            hit.normal = (t.rotation * n).normalized;
            return true;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = new Vector3(1f, 1f, 1f);

        internal override Bounds WorldBounds() { return Bounds.ToWorld(transform, center, size); }
        internal override bool Intersect(Ray ray, float maxDistance, out RaycastHit hit) { return RayBox(transform, center, size, ray, maxDistance, out hit); }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;

        void World(out Vector3 c, out float r)
        {
            Transform t = transform;
            c = t.TransformPoint(center);
            float s = Math.Max((t.TransformPoint(center + Vector3.right) - c).magnitude,
                      Math.Max((t.TransformPoint(center + Vector3.up) - c).magnitude, (t.TransformPoint(center + Vector3.forward) - c).magnitude));
            r = Math.Abs(radius) * s;
        }

        internal override Bounds WorldBounds()
        {
            Vector3 c; float r;
            World(out c, out r);
            return new Bounds(c, new Vector3(2f * r, 2f * r, 2f * r));
        }

        internal override bool Intersect(Ray ray, float maxDistance, out RaycastHit hit)
        {
            hit = new RaycastHit();
            Vector3 c; float r;
            World(out c, out r);
            Vector3 oc = ray.origin - c;
            float b = Vector3.Dot(oc, ray.direction), cc = Vector3.Dot(oc, oc) - r * r;
            float disc = b * b - cc;
            if (disc < 0f || cc < 0f) return false;   // missed, or the ray starts inside
            float dist = -b - (float)Math.Sqrt(disc);
            if (dist < 0f || dist > maxDistance) return false;
            hit.distance = dist;
            hit.point = ray.GetPoint(dist);
            hit.normal = (hit.point - c).normalized;
            return true;
        }
    }

    /// <summary>The box of its mesh's bounds (sharedMesh, else the MeshFilter's): a flat quad or plane when one local size is 0.</summary>
    public class MeshCollider : Collider
    {
        public Mesh sharedMesh;

        Mesh Geometry()
        {
            if (sharedMesh != null) return sharedMesh;
            MeshFilter f = GetComponent<MeshFilter>();
            return f != null ? f.sharedMesh : null;
        }

        internal override Bounds WorldBounds()
        {
            Mesh m = Geometry();
            return m != null ? Bounds.ToWorld(transform, m.bounds.center, m.bounds.size) : base.WorldBounds();
        }

        internal override bool Intersect(Ray ray, float maxDistance, out RaycastHit hit)
        {
            Mesh m = Geometry();
            if (m == null) { hit = new RaycastHit(); return false; }
            return RayBox(transform, m.bounds.center, m.bounds.size, ray, maxDistance, out hit);
        }
    }
}
