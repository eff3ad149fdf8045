using UnityEngine;

/// <summary>
/// The garage's camera pivot: turns around the shown tank as the touch panel is dragged and places
/// the camera as that tank's data asks.
/// </summary>
public class ShopCamera : MonoBehaviour
{
    public Camera Camera;
    /// <summary>
    /// Set by the panel when it is enabled.
    /// </summary>
    public CameraTouchPanel TouchPanel;

    public void SetCameraSettings(ShopCameraSettings settings)
    {
        Camera.transform.localPosition = settings.Position;
        Camera.fieldOfView = settings.FieldOfView;
    }

    protected void LateUpdate()
    {
        if (TouchPanel != null)
        {
            transform.rotation = TouchPanel.GetRotation();
        }
    }
}
