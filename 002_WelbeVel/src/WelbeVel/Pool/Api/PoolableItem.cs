using UnityEngine;

namespace WelbeVel.Pool.Api
{
    /// <summary>
    /// An object that a pool hands out while active; Ready hides it, which puts it back for reuse.
    /// </summary>
    public class PoolableItem : MonoBehaviour
    {
        public void Ready()
        {
            gameObject.SetActive(false);
        }
    }
}
