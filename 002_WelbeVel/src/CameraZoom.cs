/*
 * Steps the game camera through zoom levels on each zoom input and drops back to level 0 when a
 * mission completes, fails or is skipped. Init puts a level-0 entry, built from the camera's
 * current settings, at the front of each level list. Each level change then tweens camera distance
 * and height, or field of view and yaw limits, or both, depending on zoomtype. It also swaps look
 * sensitivity and shows or hides the scope overlay. Init runs its body only once, and Zoom() calls
 * it again in case input arrives before Awake.
 */
using DG.Tweening;
using UnityEngine;

public class CameraZoom : MonoBehaviour
{
    public Targetting targetSystem;
    private float defaultRotation;
    private float defaultHeight;
    private GameCamera gameCamera;
    private int zoomLv;
    private float oldXSensitivity;
    private float oldYSensitivity;

    public ZoomType zoomtype;
    [Header("Zoom Sensitivity")]
    public float xSensitivity;
    public float ySensitivity;

    [Header("Scope Display")]
    public bool useScope;
    public GameObject scope;
    public GameObject VisionBlock;

    private bool init;

    [Header("FOV Zoom")]
    public System.Collections.Generic.List<float> FOVValue = new System.Collections.Generic.List<float>();
    public System.Collections.Generic.List<Vector2> YawValue = new System.Collections.Generic.List<Vector2>();

    [Header("Camera Zoom")]
    public System.Collections.Generic.List<float> ZoomValue = new System.Collections.Generic.List<float>();
    public System.Collections.Generic.List<float> HeightValue = new System.Collections.Generic.List<float>();

    // set rotation to rotation correspond to null rotation 
    private float rotationOffset = 12f;
    // The pitch offset the current level has added, taken back when the level changes.
    private float pitchOffset;

    private void Awake()
    {
        Init();
    }

    private void Init()
    {
        // Without this guard a second call would insert another level-0 entry at the front of
        // every list, and every configured level would shift up by one.
        if (init) return;

        gameCamera = Camera.main.transform.GetComponentInParent<GameCamera>();
        if (gameCamera == null)
        {
            gameCamera = Camera.main.transform.GetComponent<GameCamera>();
        }
        defaultRotation = gameCamera.transform.localRotation.x;
        defaultHeight = gameCamera.transform.localPosition.x;

        DisableScope();

        // The camera's own speeds are saved once here and are restored whenever level 0 is chosen.
        oldYSensitivity = gameCamera.VerticalSpeed;
        oldXSensitivity = gameCamera.HoriontalSpeed;

        // Level 0 is inserted at index 0, so inspector entries become levels 1 and up; with two
        // FOV values set in the inspector, FOVValue holds three entries.
        ZoomValue.Insert(0,0f);
        HeightValue.Insert(0,5f);
        FOVValue.Insert(0,gameCamera.minimumFOV);
        YawValue.Insert(0,new Vector2(gameCamera.MinYawAngle, gameCamera.MaxYawAngle));

        // Level 0 is applied before init is set; in FieldOfView mode this also adds the 12-degree
        // pitch offset at start.
        Zoom(0);

        init = true;
    }

    private void Reset()
    {
        Init();
    }


    public void ResetZoom()
    {
        Zoom(0);
    }

    public void Zoom()
    {
        Init();
        // Hybrid counts its levels from FOVValue but also indexes ZoomValue, HeightValue and
        // YawValue, so those lists need at least as many entries. Example: with a FOVValue count
        // of 3, zoomLv cycles 0, 1, 2, 0.
        var levelsCount = zoomtype == ZoomType.MoveCamera ? ZoomValue.Count - 1 : FOVValue.Count - 1;
        if (zoomLv < levelsCount)
        {
            zoomLv++;
        }
        else
        {
            zoomLv = 0;
        }

        Zoom(zoomLv);
    }

    protected void Zoom(int _lv)
    {
        gameCamera.targetting.zoomType = zoomtype;

        switch (zoomtype)
        {
            case ZoomType.MoveCamera:
                ZoomCameraType(_lv);
                break;
            case ZoomType.FieldOfView:
                ZoomFoVType(_lv);
                // Level 0 adds 12 to the pitch of the zoomed levels; the offset of the last level is
                // taken back first, so it never adds up.
                gameCamera.CurrentMovementRotation += new Vector3((_lv != 0 ? 0 : rotationOffset) - pitchOffset, 0, 0);
                pitchOffset = _lv != 0 ? 0 : rotationOffset;
                break;
            case ZoomType.Hybrid:
                ZoomCameraType(_lv);
                ZoomFoVType(_lv);
                break;
        }

        if (_lv == 0)
        {
            gameCamera.VerticalSpeed = oldYSensitivity;
            gameCamera.HoriontalSpeed = oldXSensitivity;
        }
        else
        {
            gameCamera.VerticalSpeed = ySensitivity;
            gameCamera.HoriontalSpeed = xSensitivity;
        }

        // The scope is only touched when useScope is set, so with it off the overlay keeps
        // whatever state it had.
        if (useScope && _lv == 0)
        {
            DisableScope();
        }
        else if (useScope)
        {
            EnableScope();
        }
    }

    private void ZoomCameraType(int _lv)
    {
        gameCamera.ZoomDistance = ZoomValue[_lv];

        // Distance changes at once, while height eases toward the level's value over 0.3 seconds.
        DOVirtual.Float(gameCamera.height, HeightValue[_lv], 0.3f, a => { gameCamera.height = a; });
    }

    private void ZoomFoVType(int _lv)
    {
        // Field of view eases over 0.3 seconds but the yaw limits change immediately, and
        // GameCamera clamps pitch to these limits every frame.
        DOVirtual.Float(gameCamera.FieldOfView, FOVValue[_lv], 0.3f, a => { gameCamera.FieldOfView = a; });

        gameCamera.MinYawAngle = YawValue[_lv].x;
        gameCamera.MaxYawAngle = YawValue[_lv].y;
    }

    private void EnableScope()
    {
        if (scope != null)
        {
            scope.SetActive(true);
        }
        if (VisionBlock != null)
        {
            VisionBlock.SetActive(true);
        }
    }

    private void DisableScope()
    {
        if (scope != null)
        {
            scope.SetActive(false);
        }
        if (VisionBlock != null)
        {
            VisionBlock.SetActive(false);
        }
    }

    public enum ZoomType
    {
        MoveCamera,
        FieldOfView,
        Hybrid
    }

    private void OnEnable()
    {
        EventManager.OnZoomInput += Zoom;
        MissionEvents.OnMissionComplete += ResetZoom;
        MissionEvents.OnMissionFail += ResetZoom;
        MissionEvents.OnExternalFailMission += ResetZoom;
        MissionEvents.OnExternalCompleteMission += ResetZoom;
        MissionEvents.OnSkipMission += ResetZoom;
    }

    private void OnDisable()
    {
        EventManager.OnZoomInput -= Zoom;
        MissionEvents.OnMissionComplete -= ResetZoom;
        MissionEvents.OnMissionFail -= ResetZoom;
        MissionEvents.OnExternalFailMission -= ResetZoom;
        MissionEvents.OnExternalCompleteMission -= ResetZoom;
        MissionEvents.OnSkipMission -= ResetZoom;
    }
}
