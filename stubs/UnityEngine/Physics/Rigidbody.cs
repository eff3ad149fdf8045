// Stand-in for UnityEngine (Unity engine physics module): Rigidbody.
using System;

namespace UnityEngine
{
    /// <summary>
    /// A body that keeps its velocity and angular velocity and moves its object in each fixed
    /// step (Physics.Step). No gravity and no collision response are simulated.
    /// </summary>
    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }

        /// <summary>In radians per second, world space.</summary>
        public Vector3 angularVelocity { get; set; }

        /// <summary>A kinematic body is not moved by its velocity; only scripts move it.</summary>
        public bool isKinematic { get; set; }
        public bool useGravity { get; set; } = true;
        public float drag { get; set; }
        public float angularDrag { get; set; } = 0.05f;
        public bool detectCollisions { get; set; } = true;
        public bool freezeRotation { get; set; }

        /// <summary>Moves the object by its velocities.</summary>
        internal void Step(float dt)
        {
            if (isKinematic)
            {
                return;
            }
            if (drag > 0f)
            {
                velocity *= Math.Max(0f, 1f - drag * dt);
            }
            if (angularDrag > 0f)
            {
                angularVelocity *= Math.Max(0f, 1f - angularDrag * dt);
            }
            if (freezeRotation)
            {
                angularVelocity = Vector3.zero;
            }
            Vector3 v = velocity;
            if (v.x != 0f || v.y != 0f || v.z != 0f)
            {
                transform.position += v * dt;
            }
            Vector3 w = angularVelocity;
            float speed = w.magnitude;
            if (speed > 0f)
            {
                transform.rotation = Quaternion.AngleAxis(speed * dt * Mathf.Rad2Deg, w / speed) * transform.rotation;
            }
        }
    }
}
