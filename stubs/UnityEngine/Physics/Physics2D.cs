// Stand-in for UnityEngine (Unity engine 2D physics module): Rigidbody2D, Collider2D, BoxCollider2D and the 2D trigger step.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>How a 2D body detects collisions (state only).</summary>
    public enum CollisionDetectionMode2D
    {
        Discrete = 0,
        Continuous = 1
    }

    /// <summary>Which motions of a 2D body are frozen (state only).</summary>
    [Flags]
    public enum RigidbodyConstraints2D
    {
        None = 0,
        FreezePositionX = 1,
        FreezePositionY = 2,
        FreezeRotation = 4,
        FreezePosition = 3,
        FreezeAll = 7
    }

    /// <summary>A 2D body: kinematic flag and settings as state; it moves by its velocity in the fixed step.</summary>
    public class Rigidbody2D : Component
    {
        public bool isKinematic { get; set; }
        public Vector2 velocity { get; set; }
        public CollisionDetectionMode2D collisionDetectionMode { get; set; }
        public RigidbodyConstraints2D constraints { get; set; }

        internal void Step(float dt)
        {
            // Unlike Unity, where a kinematic Rigidbody2D still moves by its velocity and a
            // dynamic one also falls under gravity, this stub leaves kinematic bodies in place and
            // applies no gravity or collision response.
            if (isKinematic || velocity == Vector2.zero)
            {
                return;
            }
            Vector2 v = velocity;
            if ((constraints & RigidbodyConstraints2D.FreezePositionX) != 0)
            {
                v.x = 0f;
            }
            if ((constraints & RigidbodyConstraints2D.FreezePositionY) != 0)
            {
                v.y = 0f;
            }
            transform.position += (Vector3)(v * dt);
        }
    }

    /// <summary>A 2D collider; its shape is a rectangle in the XY plane.</summary>
    public class Collider2D : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        public Vector2 offset { get; set; }

        public Rigidbody2D attachedRigidbody
        {
            get { return GetComponentInParent<Rigidbody2D>(); }
        }

        /// <summary>The world-axis box around the collider.</summary>
        public Bounds bounds
        {
            get
            {
                Vector2 half = LocalSize() * 0.5f;
                Bounds world = new Bounds(transform.TransformPoint(offset - half), Vector3.zero);
                world.Encapsulate(transform.TransformPoint(new Vector2(offset.x + half.x, offset.y - half.y)));
                world.Encapsulate(transform.TransformPoint(new Vector2(offset.x - half.x, offset.y + half.y)));
                world.Encapsulate(transform.TransformPoint(offset + half));
                return world;
            }
        }

        internal virtual Vector2 LocalSize()
        {
            return Vector2.zero;
        }

    }

    /// <summary>A 2D box collider.</summary>
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;

        internal override Vector2 LocalSize()
        {
            return size;
        }
    }

    /// <summary>2D physics: the fixed step moves 2D bodies and sends OnTriggerEnter2D/Stay2D/Exit2D.</summary>
    public static class Physics2D
    {
        private static HashSet<Physics.Pair<Collider2D>> touching = new HashSet<Physics.Pair<Collider2D>>();

        internal static void Step(float dt)
        {
            foreach (Rigidbody2D body in Object.FindObjectsOfType<Rigidbody2D>())
            {
                if (body != null && body.gameObject.activeInHierarchy)
                {
                    body.Step(dt);
                }
            }
            List<Collider2D> live = new List<Collider2D>();
            foreach (Collider2D c in Object.FindObjectsOfType<Collider2D>())
            {
                if (c != null && c.enabled && c.gameObject.activeInHierarchy)
                {
                    live.Add(c);
                }
            }
            HashSet<Collider2D> liveSet = new HashSet<Collider2D>(live, ReferenceComparer<Collider2D>.Instance);
            HashSet<Physics.Pair<Collider2D>> now = new HashSet<Physics.Pair<Collider2D>>();
            for (int i = 0; i < live.Count; i++)
            {
                for (int j = i + 1; j < live.Count; j++)
                {
                    Collider2D a = live[i];
                    Collider2D b = live[j];
                    Rigidbody2D ra = a.attachedRigidbody;
                    Rigidbody2D rb = b.attachedRigidbody;
                    // Pairs where neither collider is a trigger send nothing here, while Unity
                    // sends them OnCollisionEnter2D and related collision messages.
                    bool reports = (a.isTrigger || b.isTrigger) && (ra != null || rb != null) && !(ra != null && ra == rb);
                    // Overlap is tested on world-axis bounding boxes, so rotated boxes can report
                    // touching where Unity, which tests the real shapes, would not.
                    if (reports && Overlap(a.bounds, b.bounds))
                    {
                        now.Add(new Physics.Pair<Collider2D>(a, b));
                    }
                }
            }
            HashSet<Physics.Pair<Collider2D>> before = touching;
            touching = now;
            foreach (Physics.Pair<Collider2D> p in now)
            {
                Notify(p, before.Contains(p) ? "OnTriggerStay2D" : "OnTriggerEnter2D");
            }
            foreach (Physics.Pair<Collider2D> p in before)
            {
                if (!now.Contains(p) && liveSet.Contains(p.A) && liveSet.Contains(p.B))
                {
                    Notify(p, "OnTriggerExit2D");
                }
            }
        }

        private static bool Overlap(Bounds a, Bounds b)
        {
            return a.min.x <= b.max.x && a.max.x >= b.min.x && a.min.y <= b.max.y && a.max.y >= b.min.y;
        }

        private static void Notify(Physics.Pair<Collider2D> p, string message)
        {
            Send(p.A, message, p.B);
            Send(p.B, message, p.A);
        }

        private static void Send(Collider2D c, string message, Collider2D other)
        {
            GameObject own = c.gameObject;
            own.SendMessage(message, other, SendMessageOptions.DontRequireReceiver);
            Rigidbody2D body = c.attachedRigidbody;
            if (body != null && body.gameObject != own)
            {
                body.gameObject.SendMessage(message, other, SendMessageOptions.DontRequireReceiver);
            }
        }
    }
}
