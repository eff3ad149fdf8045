/*
 * When a mission completes, a special mission completes or a mission fails, tweens the main
 * camera's GameCamera distance to 25 and height to 15 over 10 seconds with DOTween virtual floats,
 * pulling the view back and up.
 */
using UnityEngine;
using DG.Tweening;                  //For the moving camera

public class MissionFinishedCamFx : MonoBehaviour
{ 
    private void OnEnable()
    {
        MissionEvents.OnMissionComplete += PlayDeathCameraFx;
        MissionEvents.OnSpecialMissionComplete += PlayDeathCameraFx;
        MissionEvents.OnMissionFail += PlayDeathCameraFx;
    }

    private void OnDisable()
    {
        MissionEvents.OnSpecialMissionComplete -= PlayDeathCameraFx;
        MissionEvents.OnMissionComplete -= PlayDeathCameraFx;
        MissionEvents.OnMissionFail -= PlayDeathCameraFx;
    }

    protected void PlayDeathCameraFx()
    {
        // GetComponentInParent also checks the camera's own object; if no GameCamera is found, no
        // tween starts.
        var c = Camera.main.GetComponentInParent<GameCamera>();
        if (c != null)
        {
            DOVirtual.Float(c.distance, 25f, 10f, (a) => { c.distance = a; });
            DOVirtual.Float(c.height, 15f, 10f, (a) => { c.height = a; });
        }
    }
}
