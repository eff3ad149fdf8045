using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Turns drag deltas into a yaw spin that decays over time; the showroom camera reads it through
/// GetRotation.
/// </summary>
public class CameraTouchPanel : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IDragHandler
{
    public Vector2 force;
    public float drag = 50f;
    public float multiplier = 10f;
    public bool Invert;
    protected Quaternion rotation;
    public ShopCamera ShopCamera;

    private void Awake()
    {
        rotation = Quaternion.identity;
    }

    private void OnEnable()
    {
        if(ShopCamera != null)
        {
            ShopCamera.TouchPanel = this;
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
        // Drag input only adds to force; GetRotation is the only place that spends it.
        force += eventData.delta * Time.deltaTime * multiplier;
    }

    public void OnPointerDown(PointerEventData eventData)
    {

    }

    public void OnPointerUp(PointerEventData eventData)
    {
        
    }

    public Quaternion GetRotation()
    {
        // Force decays by drag * deltaTime each read. With drag 50 at 60 fps that is 50/60 ≈ 0.83
        // of it lost per frame; at most all of it, so the sign never flips.
        force -= force * Mathf.Clamp01(drag * Time.deltaTime);
        float x = Invert ? -force.x : force.x;
        // Builds on the stored yaw, so the spin keeps adding up across calls and pitch and roll
        // stay zero.
        rotation = Quaternion.Euler(0, x + rotation.eulerAngles.y, 0);
        return rotation;
    }
}
