// Stand-in for UnityEngine (Unity engine physics module): Physics (queries and the fixed step).
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    /// <summary>
    /// Ray, sphere and overlap queries against spheres and boxes, and the fixed step that moves
    /// rigidbodies and nav agents and sends trigger and collision messages.
    /// </summary>
    public static class Physics
    {
        public const int IgnoreRaycastLayer = 1 << 2;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
        public const int AllLayers = ~0;

        private static Dictionary<Pair<Collider>, bool> touching = new Dictionary<Pair<Collider>, bool>();
        private static readonly bool[,] ignoredLayers = new bool[32, 32];

        public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);

        /// <summary>Whether queries using QueryTriggerInteraction.UseGlobal see triggers.</summary>
        public static bool queriesHitTriggers { get; set; } = true;

        /// <summary>
        /// Sets whether colliders of the two layers touch (the project's layer collision matrix);
        /// queries are not affected.
        /// </summary>
        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            ignoredLayers[layer1 & 31, layer2 & 31] = ignore;
            ignoredLayers[layer2 & 31, layer1 & 31] = ignore;
        }

        #region Queries

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            RaycastHit hit;
            return Raycast(new Ray(origin, direction), out hit, maxDistance, layerMask, queryTriggerInteraction);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask, queryTriggerInteraction);
        }

        public static bool Raycast(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            RaycastHit hit;
            return Raycast(ray, out hit, maxDistance, layerMask, queryTriggerInteraction);
        }

        /// <summary>The nearest collider along the ray; colliders the ray starts inside are not hit.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return Nearest(Cast(ray, 0f, maxDistance, layerMask, queryTriggerInteraction), out hitInfo);
        }

        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return RaycastAll(new Ray(origin, direction), maxDistance, layerMask, queryTriggerInteraction);
        }

        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return Cast(ray, 0f, maxDistance, layerMask, queryTriggerInteraction).ToArray();
        }

        public static bool Linecast(Vector3 start, Vector3 end, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            RaycastHit hit;
            return Linecast(start, end, out hit, layerMask, queryTriggerInteraction);
        }

        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            Vector3 dir = end - start;
            return Raycast(start, dir, out hitInfo, dir.magnitude, layerMask, queryTriggerInteraction);
        }

        public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return SphereCast(new Ray(origin, direction), radius, out hitInfo, maxDistance, layerMask, queryTriggerInteraction);
        }

        public static bool SphereCast(Ray ray, float radius, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            RaycastHit hit;
            return SphereCast(ray, radius, out hit, maxDistance, layerMask, queryTriggerInteraction);
        }

        /// <summary>The first collider a moving sphere touches; colliders it starts in are not hit.</summary>
        public static bool SphereCast(Ray ray, float radius, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return Nearest(Cast(ray, radius, maxDistance, layerMask, queryTriggerInteraction), out hitInfo);
        }

        public static RaycastHit[] SphereCastAll(Vector3 origin, float radius, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return SphereCastAll(new Ray(origin, direction), radius, maxDistance, layerMask, queryTriggerInteraction);
        }

        public static RaycastHit[] SphereCastAll(Ray ray, float radius, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return Cast(ray, radius, maxDistance, layerMask, queryTriggerInteraction).ToArray();
        }

        /// <summary>Every collider touching or inside the sphere.</summary>
        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            List<Collider> result = new List<Collider>();
            foreach (Collider c in Live())
            {
                if (Accepts(c, layerMask, queryTriggerInteraction) && SphereTouches(c, position, radius))
                {
                    result.Add(c);
                }
            }
            return result.ToArray();
        }

        private static bool Nearest(List<RaycastHit> hits, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit();
            if (hits.Count == 0)
            {
                return false;
            }
            hitInfo = hits[0];
            return true;
        }

        /// <summary>All hits of a ray (castRadius 0) or a sphere along it, nearest first.</summary>
        private static List<RaycastHit> Cast(Ray ray, float castRadius, float maxDistance, int layerMask, QueryTriggerInteraction qti)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            if (ray.direction.sqrMagnitude == 0f)
            {
                return hits;
            }
            foreach (Collider c in Live())
            {
                RaycastHit hit;
                if (Accepts(c, layerMask, qti) && CastAgainst(c, ray, castRadius, maxDistance, out hit))
                {
                    hits.Add(hit);
                }
            }
            // Hits are sorted nearest first, so RaycastAll and SphereCastAll return them in that
            // order here, unlike Unity, which gives them in no set order.
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits;
        }

        internal static bool CastAgainst(Collider c, Ray ray, float castRadius, float maxDistance, out RaycastHit hit)
        {
            hit = new RaycastHit();
            Vector3 o = ray.origin;
            Vector3 d = ray.direction;
            Vector3 center;
            float radius;
            if (c.WorldSphere(out center, out radius))
            {
                float r = radius + castRadius;
                Vector3 oc = o - center;
                float b = Vector3.Dot(oc, d);
                float cc = oc.sqrMagnitude - r * r;
                if (cc <= 0f)
                {
                    return false;
                }
                float disc = b * b - cc;
                if (disc < 0f)
                {
                    return false;
                }
                float t = -b - (float)Math.Sqrt(disc);
                if (t < 0f || t > maxDistance)
                {
                    return false;
                }
                Vector3 normal = (o + d * t - center).normalized;
                hit.point = center + normal * radius;
                hit.normal = normal;
                hit.distance = t;
                hit.collider = c;
                return true;
            }
            // Every collider that is not a sphere is cast against its world-axis box here, so
            // rotated boxes, capsules and meshes are hit where their box is, unlike Unity, which
            // casts against the actual shape.
            Bounds box = c.bounds;
            Bounds grown = box;
            // A sphere cast widens the box by the cast radius on each axis, so near edges and
            // corners it hits sooner than Unity's swept sphere, which follows the rounded outline.
            grown.extents += Vector3.one * castRadius;
            float dist;
            if (grown.Contains(o) || !grown.IntersectRay(ray, out dist) || dist > maxDistance)
            {
                return false;
            }
            Vector3 at = o + d * dist;
            // The face entered is the one whose plane the hit point lies on.
            Vector3 lo = grown.min;
            Vector3 hi = grown.max;
            int axis = 0;
            float sign = -1f;
            float best = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                float toLo = Math.Abs(at[i] - lo[i]);
                float toHi = Math.Abs(at[i] - hi[i]);
                if (toLo < best && d[i] > 0f)
                {
                    best = toLo;
                    axis = i;
                    sign = -1f;
                }
                if (toHi < best && d[i] < 0f)
                {
                    best = toHi;
                    axis = i;
                    sign = 1f;
                }
            }
            Vector3 n = Vector3.zero;
            n[axis] = sign;
            hit.point = castRadius > 0f ? box.ClosestPoint(at) : at;
            hit.normal = n;
            hit.distance = dist;
            hit.collider = c;
            return true;
        }

        private static bool SphereTouches(Collider c, Vector3 position, float radius)
        {
            Vector3 center;
            float r;
            if (c.WorldSphere(out center, out r))
            {
                return (center - position).sqrMagnitude <= (r + radius) * (r + radius);
            }
            return c.bounds.SqrDistance(position) <= radius * radius;
        }

        private static bool Accepts(Collider c, int layerMask, QueryTriggerInteraction qti)
        {
            if ((layerMask & (1 << c.gameObject.layer)) == 0)
            {
                return false;
            }
            if (c.isTrigger)
            {
                return qti == QueryTriggerInteraction.Collide || (qti == QueryTriggerInteraction.UseGlobal && queriesHitTriggers);
            }
            return true;
        }

        /// <summary>The enabled colliders on active objects.</summary>
        private static List<Collider> Live()
        {
            List<Collider> live = new List<Collider>();
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
            {
                if (c != null && c.enabled && c.gameObject.activeInHierarchy)
                {
                    live.Add(c);
                }
            }
            return live;
        }

        #endregion

        #region Fixed step

        /// <summary>
        /// One fixed step (called by the frame loop): moves nav agents and rigidbodies, then sends
        /// OnTriggerEnter/Stay/Exit and OnCollisionEnter/Stay/Exit for pairs that began, go on or
        /// ended touching. A pair whose collider is disabled or destroyed is dropped without Exit,
        /// as in Unity.
        /// </summary>
        internal static void Step(float dt)
        {
            // Nav agents are advanced here, in the fixed step, unlike Unity, which moves them once
            // per rendered frame.
            UnityEngine.AI.NavMeshAgent.StepAll(dt);
            foreach (Rigidbody body in Object.FindObjectsOfType<Rigidbody>())
            {
                if (body != null && body.gameObject.activeInHierarchy)
                {
                    body.Step(dt);
                }
            }
            SendContacts();
            Physics2D.Step(dt);
        }

        private static void SendContacts()
        {
            List<Collider> live = Live();
            HashSet<Collider> liveSet = new HashSet<Collider>(live, ReferenceComparer<Collider>.Instance);
            Dictionary<Pair<Collider>, bool> now = new Dictionary<Pair<Collider>, bool>();
            for (int i = 0; i < live.Count; i++)
            {
                for (int j = i + 1; j < live.Count; j++)
                {
                    Collider a = live[i];
                    Collider b = live[j];
                    bool trigger;
                    if (Reports(a, b, out trigger) && Touch(a, b))
                    {
                        now[new Pair<Collider>(a, b)] = trigger;
                    }
                }
            }
            Dictionary<Pair<Collider>, bool> before = touching;
            touching = now;
            foreach (KeyValuePair<Pair<Collider>, bool> p in now)
            {
                bool was = before.ContainsKey(p.Key);
                Notify(p.Key.A, p.Key.B, p.Value, was ? "Stay" : "Enter");
            }
            foreach (KeyValuePair<Pair<Collider>, bool> p in before)
            {
                if (!now.ContainsKey(p.Key) && liveSet.Contains(p.Key.A) && liveSet.Contains(p.Key.B))
                {
                    Notify(p.Key.A, p.Key.B, p.Value, "Exit");
                }
            }
        }

        /// <summary>
        /// Unity's rules: trigger messages need a trigger and a rigidbody on either side; collision
        /// messages need two solid colliders and a non-kinematic rigidbody on either side.
        /// </summary>
        private static bool Reports(Collider a, Collider b, out bool trigger)
        {
            Rigidbody ra = a.attachedRigidbody;
            Rigidbody rb = b.attachedRigidbody;
            trigger = a.isTrigger || b.isTrigger;
            if (ra != null && ra == rb)
            {
                return false;
            }
            if ((ra != null && !ra.detectCollisions) || (rb != null && !rb.detectCollisions))
            {
                return false;
            }
            if (ignoredLayers[a.gameObject.layer & 31, b.gameObject.layer & 31])
            {
                return false;
            }
            if (trigger)
            {
                return ra != null || rb != null;
            }
            return (ra != null && !ra.isKinematic) || (rb != null && !rb.isKinematic);
        }

        private static bool Touch(Collider a, Collider b)
        {
            Vector3 ca, cb;
            float ra, rb;
            bool sa = a.WorldSphere(out ca, out ra);
            bool sb = b.WorldSphere(out cb, out rb);
            if (sa && sb)
            {
                return (ca - cb).sqrMagnitude <= (ra + rb) * (ra + rb);
            }
            if (sa)
            {
                return b.bounds.SqrDistance(ca) <= ra * ra;
            }
            if (sb)
            {
                return a.bounds.SqrDistance(cb) <= rb * rb;
            }
            // Pairs with no sphere touch when their world-axis boxes overlap, rather than their
            // real shapes as in Unity.
            return a.bounds.Intersects(b.bounds);
        }

        private static void Notify(Collider a, Collider b, bool trigger, string phase)
        {
            if (trigger)
            {
                Send(a, "OnTrigger" + phase, b);
                Send(b, "OnTrigger" + phase, a);
                return;
            }
            Vector3 centerA = Center(a);
            Vector3 centerB = Center(b);
            Vector3 point = (a.ClosestPoint(centerB) + b.ClosestPoint(centerA)) * 0.5f;
            Vector3 normal = (centerA - centerB).normalized;
            if (normal == Vector3.zero)
            {
                normal = Vector3.up;
            }
            Vector3 va = Velocity(a);
            Vector3 vb = Velocity(b);
            // Each side gets a single contact at the midpoint of the two nearest points, with its
            // normal along the line between the centres and a separation of 0, unlike Unity, which
            // reports the real contact points and penetration depths.
            Send(a, "OnCollision" + phase, new Collision(b, new[] { new ContactPoint(point, normal, a, b, 0f) }, vb - va));
            Send(b, "OnCollision" + phase, new Collision(a, new[] { new ContactPoint(point, -normal, b, a, 0f) }, va - vb));
        }

        private static Vector3 Center(Collider c)
        {
            Vector3 center;
            float radius;
            return c.WorldSphere(out center, out radius) ? center : c.bounds.center;
        }

        private static Vector3 Velocity(Collider c)
        {
            Rigidbody body = c.attachedRigidbody;
            return body != null ? body.velocity : Vector3.zero;
        }

        /// <summary>Sends to the collider's object and, when it differs, to its rigidbody's object.</summary>
        private static void Send(Collider c, string message, object argument)
        {
            if (c == null)
            {
                return;
            }
            GameObject own = c.gameObject;
            Rigidbody body = c.attachedRigidbody;
            own.SendMessage(message, argument, SendMessageOptions.DontRequireReceiver);
            if (body != null && body.gameObject != own && body != null)
            {
                body.gameObject.SendMessage(message, argument, SendMessageOptions.DontRequireReceiver);
            }
        }

        #endregion

        /// <summary>Two colliders (3D or 2D), kept in one order so a pair has one key.</summary>
        internal struct Pair<T> : IEquatable<Pair<T>> where T : Object
        {
            public readonly T A;
            public readonly T B;

            public Pair(T a, T b)
            {
                if (a.GetInstanceID() <= b.GetInstanceID())
                {
                    A = a;
                    B = b;
                }
                else
                {
                    A = b;
                    B = a;
                }
            }

            public bool Equals(Pair<T> other)
            {
                return ReferenceEquals(A, other.A) && ReferenceEquals(B, other.B);
            }

            public override bool Equals(object obj)
            {
                return obj is Pair<T> p && Equals(p);
            }

            public override int GetHashCode()
            {
                return RuntimeHelpers.GetHashCode(A) * 31 + RuntimeHelpers.GetHashCode(B);
            }
        }

    }

    /// <summary>Compares objects by reference, past Unity's destroyed-object equality.</summary>
    internal sealed class ReferenceComparer<T> : IEqualityComparer<T> where T : class
    {
        public static readonly ReferenceComparer<T> Instance = new ReferenceComparer<T>();

        public bool Equals(T x, T y)
        {
            return ReferenceEquals(x, y);
        }

        public int GetHashCode(T obj)
        {
            return RuntimeHelpers.GetHashCode(obj);
        }
    }
}
