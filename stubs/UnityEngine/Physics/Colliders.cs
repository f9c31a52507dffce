// Stand-in for Unity's Collider, BoxCollider, SphereCollider and Collision (UnityEngine); no physics engine here,
// overlaps are checked by PhysicsOverlaps each fixed step.
using System;

namespace UnityEngine
{
    public class Collider : Component
    {
        [NonSerialized] internal readonly int id;
        bool m_Enabled = true;
        bool m_IsTrigger;

        public Collider() { id = PhysicsOverlaps.Register(this); }

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        public bool isTrigger { get { return m_IsTrigger; } set { m_IsTrigger = value; } }

        // World-space shape: an axis-aligned box (min, max), or a sphere when radius >= 0.
        internal virtual void GetWorldShape(out Vector3 min, out Vector3 max, out Vector3 sphereCenter, out float radius)
        {
            min = max = sphereCenter = transform.position;
            radius = -1f;
        }

        // Axis-aligned box around the given local box's eight corners after the object's transform.
        internal void LocalBoxToWorld(Vector3 center, Vector3 half, out Vector3 min, out Vector3 max)
        {
            min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
            max = new Vector3(float.MinValue, float.MinValue, float.MinValue);
            for (int i = 0; i < 8; i++)
            {
                Vector3 p = transform.TransformPoint(new Vector3(
                    center.x + ((i & 1) == 0 ? -half.x : half.x),
                    center.y + ((i & 2) == 0 ? -half.y : half.y),
                    center.z + ((i & 4) == 0 ? -half.z : half.z)));
                min = new Vector3(Math.Min(min.x, p.x), Math.Min(min.y, p.y), Math.Min(min.z, p.z));
                max = new Vector3(Math.Max(max.x, p.x), Math.Max(max.y, p.y), Math.Max(max.z, p.z));
            }
        }
    }

    public class BoxCollider : Collider
    {
        Vector3 m_Center;
        Vector3 m_Size = new Vector3(1f, 1f, 1f);


        internal override void GetWorldShape(out Vector3 min, out Vector3 max, out Vector3 sphereCenter, out float radius)
        {
            LocalBoxToWorld(m_Center, m_Size * 0.5f, out min, out max);
            sphereCenter = min;
            radius = -1f;
        }
    }

    public class SphereCollider : Collider
    {
        Vector3 m_Center;
        float m_Radius = 0.5f;

        public float radius { get { return m_Radius; } set { m_Radius = value; } }

        internal override void GetWorldShape(out Vector3 min, out Vector3 max, out Vector3 sphereCenter, out float radius)
        {
            // The world radius takes the largest scale along the local axes (like Unity's lossy scale).
            sphereCenter = transform.TransformPoint(m_Center);
            radius = 0f;
            foreach (Vector3 axis in new[] { Vector3.right, Vector3.up, Vector3.forward })
                radius = Math.Max(radius, (transform.TransformPoint(m_Center + axis * m_Radius) - sphereCenter).magnitude);
            Vector3 r = new Vector3(radius, radius, radius);
            min = sphereCenter - r;
            max = sphereCenter + r;
        }
    }

    public class Collision
    {
        public Collision(Collider collider) { this.collider = collider; }
        public Collider collider { get; private set; }
    }
}
