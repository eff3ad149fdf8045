// Stand-in for UnityEngine (Unity engine physics module): Collider, its shapes, RaycastHit, Collision and ContactPoint.
using System;

namespace UnityEngine
{
    /// <summary>Whether queries see trigger colliders.</summary>
    public enum QueryTriggerInteraction
    {
        UseGlobal = 0,
        Ignore = 1,
        Collide = 2
    }

    /// <summary>
    /// A collider: a sphere, or a box (the world-axis box around the shape) for the shapes that
    /// are not spheres.
    /// </summary>
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }

        /// <summary>The Rigidbody on this object or the nearest parent, or null.</summary>
        public Rigidbody attachedRigidbody
        {
            get { return GetComponentInParent<Rigidbody>(); }
        }

        /// <summary>The world-axis box around the collider.</summary>
        public Bounds bounds
        {
            get { return WorldBox(LocalBox()); }
        }

        /// <summary>The collider's box in its own object's space.</summary>
        internal virtual Bounds LocalBox()
        {
            return new Bounds(Vector3.zero, Vector3.one);
        }

        /// <summary>True with the world centre and radius when this collider is a sphere.</summary>
        internal virtual bool WorldSphere(out Vector3 center, out float radius)
        {
            center = Vector3.zero;
            radius = 0f;
            return false;
        }

        /// <summary>The world-axis box around a box given in this object's space.</summary>
        internal Bounds WorldBox(Bounds local)
        {
            Vector3 lo = local.min;
            Vector3 hi = local.max;
            Bounds world = new Bounds(transform.TransformPoint(lo), Vector3.zero);
            for (int i = 1; i < 8; i++)
            {
                Vector3 corner = new Vector3((i & 1) != 0 ? hi.x : lo.x, (i & 2) != 0 ? hi.y : lo.y, (i & 4) != 0 ? hi.z : lo.z);
                world.Encapsulate(transform.TransformPoint(corner));
            }
            return world;
        }

        /// <summary>The point of the collider nearest to the given point (the point itself when inside).</summary>
        public Vector3 ClosestPoint(Vector3 position)
        {
            Vector3 center;
            float radius;
            if (WorldSphere(out center, out radius))
            {
                Vector3 offset = position - center;
                return offset.sqrMagnitude <= radius * radius ? position : center + offset.normalized * radius;
            }
            return bounds.ClosestPoint(position);
        }

        /// <summary>Casts a ray against this collider alone.</summary>
        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            return Physics.CastAgainst(this, ray, 0f, maxDistance, out hitInfo);
        }
    }

    /// <summary>A sphere collider; its world radius grows with the largest axis of the object's scale.</summary>
    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;

        internal override Bounds LocalBox()
        {
            return new Bounds(center, Vector3.one * (radius * 2f));
        }

        internal override bool WorldSphere(out Vector3 worldCenter, out float worldRadius)
        {
            Vector3 s = transform.lossyScale;
            worldCenter = transform.TransformPoint(center);
            worldRadius = radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
            return true;
        }
    }

    /// <summary>A box collider.</summary>
    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;

        internal override Bounds LocalBox()
        {
            return new Bounds(center, size);
        }
    }

    /// <summary>A capsule collider, taken as the box around it.</summary>
    public class CapsuleCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;

        /// <summary>The axis of the capsule: 0 X, 1 Y, 2 Z.</summary>
        public int direction { get; set; } = 1;

        internal override Bounds LocalBox()
        {
            Vector3 size = Vector3.one * (radius * 2f);
            size[direction] = Math.Max(height, radius * 2f);
            return new Bounds(center, size);
        }
    }

    /// <summary>A mesh collider, taken as the box around its mesh.</summary>
    public class MeshCollider : Collider
    {
        public Mesh sharedMesh { get; set; }
        public bool convex { get; set; }

        internal override Bounds LocalBox()
        {
            return sharedMesh != null ? sharedMesh.bounds : new Bounds(Vector3.zero, Vector3.zero);
        }
    }

    /// <summary>What a ray or sphere cast hit.</summary>
    public struct RaycastHit
    {
        private Collider m_Collider;

        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }

        public Collider collider
        {
            get { return m_Collider; }
            internal set { m_Collider = value; }
        }

        public Transform transform
        {
            get { return m_Collider != null ? m_Collider.transform : null; }
        }

        public Rigidbody rigidbody
        {
            get { return m_Collider != null ? m_Collider.attachedRigidbody : null; }
        }
    }

    /// <summary>One point where two colliders touch.</summary>
    public struct ContactPoint
    {
        internal ContactPoint(Vector3 point, Vector3 normal, Collider thisCollider, Collider otherCollider, float separation)
        {
            this.point = point;
            this.normal = normal;
            this.thisCollider = thisCollider;
            this.otherCollider = otherCollider;
            this.separation = separation;
        }

        public Vector3 point { get; }

        /// <summary>Points away from the other collider, towards this one.</summary>
        public Vector3 normal { get; }
        public Collider thisCollider { get; }
        public Collider otherCollider { get; }
        public float separation { get; }
    }

    /// <summary>A collision as the receiving object sees it: the other collider and the contacts.</summary>
    public class Collision
    {
        private readonly ContactPoint[] m_Contacts;

        internal Collision(Collider other, ContactPoint[] contacts, Vector3 relativeVelocity)
        {
            collider = other;
            m_Contacts = contacts;
            this.relativeVelocity = relativeVelocity;
        }

        public Collider collider { get; }
        public Vector3 relativeVelocity { get; }
        public Vector3 impulse { get { return Vector3.zero; } }
        public Rigidbody rigidbody { get { return collider.attachedRigidbody; } }
        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { return collider.transform; } }
        public ContactPoint[] contacts { get { return (ContactPoint[])m_Contacts.Clone(); } }
        public int contactCount { get { return m_Contacts.Length; } }

        public ContactPoint GetContact(int index)
        {
            return m_Contacts[index];
        }
    }
}
