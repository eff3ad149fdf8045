// Stand-in for UnityEngine (Unity engine core): ParticleSystem, ParticleCollisionEvent.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// A particle system as state: whether it plays (ending after its duration plus particle lifetime
    /// unless it loops, in scaled time) and its module settings. No particles are simulated; while it
    /// plays, its particles hit the first solid collider within their reach (start speed times
    /// lifetime) straight ahead of it, each frame.
    /// </summary>
    public class ParticleSystem : Component
    {
        float _duration = 5f;
        bool _loop = true;
        MinMaxCurve _startLifetime = 5f;
        MinMaxCurve _startSpeed = 5f;
        bool _emissionEnabled = true;
        MinMaxCurve _rateOverTime = 10f;
        bool _playing;
        float _playStart;
        readonly List<ParticleCollisionEvent> _collisions = new List<ParticleCollisionEvent>();

        /// <summary>A value that is a constant or lies between two constants.</summary>
        public struct MinMaxCurve
        {
            /// <summary>A single constant.</summary>
            public MinMaxCurve(float constant)
            {
                constantMin = constant;
                constantMax = constant;
            }

            /// <summary>The constant (the upper one of two).</summary>
            public float constant
            {
                get { return constantMax; }
                set { constantMin = value; constantMax = value; }
            }

            /// <summary>The lower constant.</summary>
            public float constantMin { get; set; }

            /// <summary>The upper constant.</summary>
            public float constantMax { get; set; }

            /// <summary>A single constant.</summary>
            public static implicit operator MinMaxCurve(float constant)
            {
                return new MinMaxCurve(constant);
            }
        }

        /// <summary>The main settings; setting a property changes the system.</summary>
        public struct MainModule
        {
            readonly ParticleSystem _system;

            internal MainModule(ParticleSystem system)
            {
                _system = system;
            }

            /// <summary>Seconds the system emits for each cycle.</summary>
            public float duration { get { return _system._duration; } set { _system._duration = value; } }

            /// <summary>Whether the system repeats its cycle.</summary>
            public bool loop { get { return _system._loop; } set { _system._loop = value; } }

            /// <summary>Seconds each particle lives.</summary>
            public MinMaxCurve startLifetime { get { return _system._startLifetime; } set { _system._startLifetime = value; } }

            /// <summary>Units a second each particle flies.</summary>
            public MinMaxCurve startSpeed { get { return _system._startSpeed; } set { _system._startSpeed = value; } }
        }

        /// <summary>The emission settings; setting a property changes the system.</summary>
        public struct EmissionModule
        {
            readonly ParticleSystem _system;

            internal EmissionModule(ParticleSystem system)
            {
                _system = system;
            }

            /// <summary>Whether particles are emitted.</summary>
            public bool enabled { get { return _system._emissionEnabled; } set { _system._emissionEnabled = value; } }

            /// <summary>Particles emitted a second.</summary>
            public MinMaxCurve rateOverTime { get { return _system._rateOverTime; } set { _system._rateOverTime = value; } }

            /// <summary>Particles emitted a second (the older name of rateOverTime).</summary>
            [System.Obsolete("rate property is deprecated. Use rateOverTime or rateOverDistance instead.")]
            public MinMaxCurve rate { get { return rateOverTime; } set { rateOverTime = value; } }
        }

        /// <summary>The main settings.</summary>
        public MainModule main { get { return new MainModule(this); } }

        /// <summary>The emission settings.</summary>
        public EmissionModule emission { get { return new EmissionModule(this); } }

        /// <summary>Whether the system is playing: from Play until Stop, or until a non-looping cycle and its particles are over.</summary>
        public bool isPlaying
        {
            get { return _playing && (_loop || Time.time - _playStart < _duration + _startLifetime.constantMax); }
        }

        /// <summary>Starts the system and, by default, the systems in its children.</summary>
        public void Play(bool withChildren = true)
        {
            foreach (ParticleSystem system in Systems(withChildren))
            {
                if (!system.isPlaying)
                {
                    system._playing = true;
                    system._playStart = Time.time;
                }
            }
        }

        /// <summary>Stops the system and, by default, the systems in its children.</summary>
        public void Stop(bool withChildren = true)
        {
            foreach (ParticleSystem system in Systems(withChildren))
            {
                system._playing = false;
            }
        }

        /// <summary>The number of collision events a GetCollisionEvents list may need: those of this frame.</summary>
        public int GetSafeCollisionEventSize()
        {
            return _collisions.Count;
        }

        /// <summary>Fills the list with this system's collision events of this frame with that object and returns their number.</summary>
        public int GetCollisionEvents(GameObject go, List<ParticleCollisionEvent> collisionEvents)
        {
            collisionEvents.Clear();
            foreach (ParticleCollisionEvent e in _collisions)
            {
                if (e.colliderComponent.gameObject == go)
                {
                    collisionEvents.Add(e);
                }
            }
            return collisionEvents.Count;
        }

        /// <summary>
        /// Called by the frame loop: each playing system whose particles reach a solid collider ahead
        /// of it records the hit and sends OnParticleCollision to its own object (with the collider's)
        /// and to the collider's object (with its own).
        /// </summary>
        internal static void SendCollisions()
        {
            foreach (ParticleSystem system in Object.FindObjectsOfType<ParticleSystem>())
            {
                system._collisions.Clear();
                Transform t = system.transform;
                RaycastHit hit;
                if (system.isPlaying && system._emissionEnabled && Physics.Raycast(t.position, t.forward, out hit, system._startSpeed.constantMax * system._startLifetime.constantMax, Physics.DefaultRaycastLayers, QueryTriggerInteraction.Ignore))
                {
                    system._collisions.Add(new ParticleCollisionEvent { intersection = hit.point, normal = hit.normal, velocity = t.forward * system._startSpeed.constantMax, colliderComponent = hit.collider });
                    system.gameObject.SendMessage("OnParticleCollision", hit.collider.gameObject, SendMessageOptions.DontRequireReceiver);
                    hit.collider.gameObject.SendMessage("OnParticleCollision", system.gameObject, SendMessageOptions.DontRequireReceiver);
                }
            }
        }

        List<ParticleSystem> Systems(bool withChildren)
        {
            List<ParticleSystem> systems = new List<ParticleSystem> { this };
            if (withChildren)
            {
                foreach (ParticleSystem child in GetComponentsInChildren<ParticleSystem>())
                {
                    if (child != this)
                    {
                        systems.Add(child);
                    }
                }
            }
            return systems;
        }
    }

    /// <summary>Where a particle hit a collider.</summary>
    public struct ParticleCollisionEvent
    {
        /// <summary>The point of the hit.</summary>
        public Vector3 intersection { get; internal set; }

        /// <summary>The surface normal at the hit.</summary>
        public Vector3 normal { get; internal set; }

        /// <summary>The particle's velocity at the hit.</summary>
        public Vector3 velocity { get; internal set; }

        /// <summary>The collider hit.</summary>
        public Component colliderComponent { get; internal set; }
    }
}
