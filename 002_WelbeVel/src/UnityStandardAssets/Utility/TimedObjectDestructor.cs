using UnityEngine;

namespace UnityStandardAssets.Utility
{
    public class TimedObjectDestructor : MonoBehaviour
    {
        // This simple script can be attached to any object that has a limited lifetime,
        // and will schedule a call to the object's Destroy function after a specified time.
        // If 'DetachChildren' is set, it will detach any children that the object has before destroying it.
        // This is useful for detaching particle systems from objects that are due to expire.
        // Additionally, if you're destroying an object with audio, you should set the 'DetachChildren' to true
        // so that the sound can finish playing after the object has been destroyed.

        [SerializeField] private bool m_DetachChildren;
        [SerializeField] private float m_TimeOut = 1.0f;


        // Use this for initialization
        private void Awake()
        {
            // Invoke finds the method by its name string, so renaming DestroyNow breaks this
            // without an error. The timeout counts in scaled time from Awake.
            Invoke("DestroyNow", m_TimeOut);
        }


        private void DestroyNow()
        {
            if (m_DetachChildren)
            {
                transform.DetachChildren();
            }
            DestroyObject(gameObject);
        }
    }
}
