/*
 * Shakes this transform's local position whenever guns fire, scaled by Intensity; a shot that
 * lands during a running shake restarts the shake stronger instead of stacking a second tween.
 */
using UnityEngine;
using DG.Tweening;

/// <summary>
/// Test for shaking camera
/// </summary>
public class CameraShake : MonoBehaviour
{

    private float prevIntensity;

    public float Duration = 0.5f;
    public float Intensity = 5f;
    public int Vibrato = 20;
    public float Randomness = 40f;

    private Tween shake;

    private void OnEnable()
    {
        EventManager.OnGunsFired += EventManager_OnGunsFired;
    }

    private void OnDisable()
    {
        EventManager.OnGunsFired -= EventManager_OnGunsFired;
    }

    private void EventManager_OnGunsFired(float intensity)
    {
        if (shake.IsActive())
        {
            // Adds half the previous strength: firing 1 during a running shake of 1 gives 1.5, so
            // strength 7.5 with Intensity 5.
            intensity += prevIntensity / 2f;
            shake.Kill();
            transform.localPosition = Vector3.zero;
        }

        shake = transform.DOShakePosition(Duration, intensity * Intensity, Vibrato, Randomness);
        prevIntensity = intensity;
    }
}
