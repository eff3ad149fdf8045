/*
 * Rotates a transform, this one by default, by speed degrees around each axis every frame, so the
 * rate depends on frame rate.
 */
using UnityEngine;

namespace WelbeVel.UI
{
    public class UIRotate : MonoBehaviour
    {
        public Transform target;
        public Vector3 speed;

        void Awake()
        {
            if (target == null)
                target = transform;
        }

        void Update()
        {
            if (target != null)
                target.Rotate(speed);
        }
    }
}
