using UnityEngine;

namespace WelbeVel.Garage
{
    /// <summary>
    /// An upgrade slot of the garage menu's panel.
    /// </summary>
    public class UpgradeItemUI : MonoBehaviour
    {
    }
}
