// Plain stand-ins for Unity's Physics.Raycast, RaycastHit, Collider and BoxCollider: no simulation.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Collider derives from Component here, with no enabled switch; Unity's Collider has one, and
    /// Raycast does not hit a disabled collider.
    /// </summary>
    public class Collider : Component
    {
        public bool isTrigger { get; set; }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size { get; set; } = Vector3.one;
        public Vector3 center { get; set; }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; internal set; }
        public Vector3 normal { get; internal set; }
        public Collider collider { get; internal set; }
    }

    public static class Physics
    {
        /// <summary>
        /// The nearest hit on a BoxCollider of an active scene object whose layer is in
        /// layerMask. Its box is axis-aligned: centre transform.position + center, size size times
        /// localScale. Triggers are hit too; a ray starting inside a box does not hit that box.
        /// </summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            Vector3 d = direction.normalized;
            bool found = false;
            foreach (Component component in Host.components)
            {
                BoxCollider box = component as BoxCollider;
                if (box == null || box.destroyed || box.gameObject.prefab || !box.gameObject.activeInHierarchy
                    || ((1 << box.gameObject.layer) & layerMask) == 0)
                {
                    continue;
                }
                // center is added here without scale or rotation; Unity places it with the
                // transform, as transform.TransformPoint(center).
                Vector3 center = box.transform.position + box.center;
                // Parents' scale is left out here; Unity sizes the box by the world (lossy) scale.
                Vector3 s = Vector3.Scale(box.size, box.transform.localScale);
                Vector3 half = new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)) * 0.5f;
                if (Hit(origin, d, center - half, center + half, out float distance, out Vector3 normal) && distance <= maxDistance)
                {
                    maxDistance = distance;
                    found = true;
                    hitInfo = new RaycastHit { point = origin + d * distance, normal = normal, collider = box };
                }
            }
            return found;
        }

        static bool Hit(Vector3 origin, Vector3 direction, Vector3 min, Vector3 max, out float enter, out Vector3 normal)
        {
            float[] o = { origin.x, origin.y, origin.z };
            float[] d = { direction.x, direction.y, direction.z };
            float[] lo = { min.x, min.y, min.z };
            float[] hi = { max.x, max.y, max.z };
            enter = float.NegativeInfinity;
            normal = Vector3.zero;
            float exit = float.PositiveInfinity;
            int axis = -1;
            for (int i = 0; i < 3; i++)
            {
                if (d[i] == 0)
                {
                    if (o[i] < lo[i] || o[i] > hi[i])
                    {
                        return false;
                    }
                    continue;
                }
                float t1 = (lo[i] - o[i]) / d[i];
                float t2 = (hi[i] - o[i]) / d[i];
                if (Math.Min(t1, t2) > enter)
                {
                    enter = Math.Min(t1, t2);
                    axis = i;
                }
                exit = Math.Min(exit, Math.Max(t1, t2));
            }
            if (axis < 0 || enter < 0 || enter > exit)
            {
                return false;
            }
            float[] n = new float[3];
            n[axis] = -Math.Sign(d[axis]);
            normal = new Vector3(n[0], n[1], n[2]);
            return true;
        }
    }
}
