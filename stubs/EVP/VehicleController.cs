// Stand-in for Edy's Vehicle Physics (EVP): VehicleController.
using System;
using UnityEngine;

namespace EVP
{
    /// <summary>
    /// A wheel of the vehicle: the point that touches the ground.
    /// </summary>
    [Serializable]
    public class Wheel
    {
        public Transform wheelTransform;

        public float radius = 0.4f;
    }

    /// <summary>
    /// The vehicle: its speed along its forward axis and its wheels' ground contact, read from
    /// its Rigidbody and the colliders below its wheels each fixed step.
    /// </summary>
    public class VehicleController : MonoBehaviour
    {
        /// <summary>The ground state of one wheel.</summary>
        public class WheelData
        {
            public Wheel wheel;

            public bool grounded;
        }

        public Wheel[] wheels = new Wheel[0];

        public float maxSpeedForward = 27.0f;

        public float maxSpeedReverse = 12.0f;

        private WheelData[] m_wheelData = new WheelData[0];

        private Rigidbody m_rigidbody;

        /// <summary>Velocity along the vehicle's forward axis, negative when reversing.</summary>
        public float speed
        {
            get
            {
                if (m_rigidbody == null)
                {
                    m_rigidbody = GetComponent<Rigidbody>();
                }
                return m_rigidbody == null ? 0f : Vector3.Dot(m_rigidbody.velocity, transform.forward);
            }
        }

        public WheelData[] wheelData
        {
            get { return m_wheelData; }
        }

        private void OnEnable()
        {
            m_rigidbody = GetComponent<Rigidbody>();
            m_wheelData = new WheelData[wheels.Length];
            for (int i = 0; i < wheels.Length; i++)
            {
                m_wheelData[i] = new WheelData { wheel = wheels[i] };
            }
        }

        /// <summary>A wheel is grounded when a collider not of this vehicle lies within its radius below it.</summary>
        private void FixedUpdate()
        {
            foreach (WheelData wd in m_wheelData)
            {
                wd.grounded = false;
                if (wd.wheel == null || wd.wheel.wheelTransform == null)
                {
                    continue;
                }
                Vector3 down = -transform.up;
                foreach (RaycastHit hit in Physics.RaycastAll(wd.wheel.wheelTransform.position, down, wd.wheel.radius + 0.05f))
                {
                    if (hit.collider != null && hit.collider.transform.root != transform.root)
                    {
                        wd.grounded = true;
                        break;
                    }
                }
            }
        }
    }
}
