// Stand-in for UnityEngine (Unity's engine): orthographic Camera looking along +z, Screen, Physics and box colliders.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get; internal set; } = 480;
        public static int height { get; internal set; } = 320;
        public static bool fullScreen { get; set; }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 1f;

        // The first enabled camera of an active scene object tagged "MainCamera", else the first one.
        public static Camera main
        {
            get
            {
                Camera first = null;
                foreach (var go in Engine.Scene.ToArray())
                {
                    if (go.m_Destroyed || !go.activeInHierarchy) continue;
                    var cam = go.GetComponent<Camera>();
                    if (cam == null || !cam.enabled) continue;
                    if (go.tag == "MainCamera") return cam;
                    // Unity's Camera.main gives null when no enabled camera is tagged
                    // "MainCamera"; this stub falls back to the first enabled camera it meets.
                    if (first == null) first = cam;
                }
                return first;
            }
        }

        public float aspect { get { return (float)Screen.width / Screen.height; } }

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            float h = orthographicSize, w = h * aspect;
            return new Vector3(c.x + (p.x / Screen.width * 2f - 1f) * w, c.y + (p.y / Screen.height * 2f - 1f) * h, c.z + p.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            float h = orthographicSize, w = h * aspect;
            return new Vector3(((p.x - c.x) / w + 1f) * 0.5f * Screen.width, ((p.y - c.y) / h + 1f) * 0.5f * Screen.height, p.z - c.z);
        }
        public Ray ScreenPointToRay(Vector3 p) { return new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, 0f)), Vector3.forward); }

        internal override void CopyFrom(Component src, Dictionary<Object, Object> map)
        {
            base.CopyFrom(src, map);
            var c = (Camera)src;
            orthographicSize = c.orthographicSize;
        }
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
    }

    // Every collider is a box of `size` (world units, set by the host) centred on its transform's position.
    public class Collider : Component
    {
        public Vector3 size = Vector3.one;
        public bool enabled = true;

        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default(RaycastHit);
            if (!enabled || m_Destroyed || !gameObject.activeInHierarchy) return false;
            Vector3 c = transform.position, o = ray.origin, d = ray.direction;
            double tmin = double.NegativeInfinity, tmax = double.PositiveInfinity;
            int axis = 0;
            for (int i = 0; i < 3; i++)
            {
                // The box stays aligned to the world axes and ignores the transform's rotation and
                // scale, unlike Unity's colliders, which turn and scale with their transform.
                double lo = c[i] - Math.Abs(size[i]) * 0.5, hi = c[i] + Math.Abs(size[i]) * 0.5;
                if (Math.Abs(d[i]) < 1e-9)
                {
                    if (o[i] < lo || o[i] > hi) return false;
                    continue;
                }
                double t1 = (lo - o[i]) / d[i], t2 = (hi - o[i]) / d[i];
                if (t1 > t2) { double s = t1; t1 = t2; t2 = s; }
                if (t1 > tmin) { tmin = t1; axis = i; }
                tmax = Math.Min(tmax, t2);
                if (tmin > tmax) return false;
            }
            double t = Math.Max(tmin, 0.0);
            if (tmax < 0 || t > maxDistance) return false;
            var n = Vector3.zero;
            n[axis] = d[axis] > 0 ? -1f : 1f;
            hitInfo = new RaycastHit { point = ray.GetPoint((float)t), normal = n, distance = (float)t, collider = this };
            return true;
        }

        internal override void CopyFrom(Component src, Dictionary<Object, Object> map)
        {
            size = ((Collider)src).size;
            enabled = ((Collider)src).enabled;
        }
    }

    /// <summary>
    /// This is the same box as Collider, unlike Unity, where a MeshCollider takes the shape of its
    /// mesh.
    /// </summary>
    public class MeshCollider : Collider { }
}
