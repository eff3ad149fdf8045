// Stand-in for UnityEngine (Unity engine physics module): Rigidbody and ForceMode.
using System;

namespace UnityEngine
{
    /// <summary>How AddForce and AddTorque change the velocity.</summary>
    public enum ForceMode
    {
        Force = 0,
        Acceleration = 5,
        Impulse = 1,
        VelocityChange = 2
    }

    /// <summary>
    /// A body that keeps its velocity and angular velocity and moves its object in each fixed
    /// step (Physics.Step). No gravity and no collision response are simulated.
    /// </summary>
    public class Rigidbody : Component
    {
        private Vector3 pendingAcceleration;
        private Vector3 pendingAngularAcceleration;

        public Vector3 velocity { get; set; }

        /// <summary>In radians per second, world space.</summary>
        public Vector3 angularVelocity { get; set; }

        /// <summary>A kinematic body is not moved by its velocity; only scripts move it.</summary>
        public bool isKinematic { get; set; }
        public bool useGravity { get; set; } = true;
        public float mass { get; set; } = 1f;
        public float drag { get; set; }
        public float angularDrag { get; set; } = 0.05f;
        public bool detectCollisions { get; set; } = true;
        public bool freezeRotation { get; set; }

        public Vector3 position
        {
            get { return transform.position; }
            set { transform.position = value; }
        }

        public Quaternion rotation
        {
            get { return transform.rotation; }
            set { transform.rotation = value; }
        }

        public void MovePosition(Vector3 position)
        {
            transform.position = position;
        }

        public void MoveRotation(Quaternion rot)
        {
            transform.rotation = rot;
        }

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            switch (mode)
            {
                case ForceMode.Force:
                    pendingAcceleration += force / mass;
                    break;
                case ForceMode.Acceleration:
                    pendingAcceleration += force;
                    break;
                case ForceMode.Impulse:
                    velocity += force / mass;
                    break;
                default:
                    velocity += force;
                    break;
            }
        }

        public void AddForce(float x, float y, float z, ForceMode mode = ForceMode.Force)
        {
            AddForce(new Vector3(x, y, z), mode);
        }

        public void AddRelativeForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            AddForce(transform.TransformDirection(force), mode);
        }

        /// <summary>Torque acts as on a unit-inertia body: torque over mass gives angular acceleration.</summary>
        public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force)
        {
            switch (mode)
            {
                case ForceMode.Force:
                    pendingAngularAcceleration += torque / mass;
                    break;
                case ForceMode.Acceleration:
                    pendingAngularAcceleration += torque;
                    break;
                case ForceMode.Impulse:
                    angularVelocity += torque / mass;
                    break;
                default:
                    angularVelocity += torque;
                    break;
            }
        }

        public void AddTorque(float x, float y, float z, ForceMode mode = ForceMode.Force)
        {
            AddTorque(new Vector3(x, y, z), mode);
        }

        public void AddRelativeTorque(Vector3 torque, ForceMode mode = ForceMode.Force)
        {
            AddTorque(transform.TransformDirection(torque), mode);
        }

        /// <summary>Applies the forces added since the last step, then moves the object by its velocities.</summary>
        internal void Step(float dt)
        {
            Vector3 accel = pendingAcceleration;
            Vector3 angularAccel = pendingAngularAcceleration;
            pendingAcceleration = Vector3.zero;
            pendingAngularAcceleration = Vector3.zero;
            if (isKinematic)
            {
                return;
            }
            velocity += accel * dt;
            angularVelocity += angularAccel * dt;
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
