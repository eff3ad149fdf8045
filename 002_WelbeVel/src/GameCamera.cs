/*
 * Extends the RCC camera with yaw and pitch driven by input values that arrive through
 * EventManager, and adds a lock-on mode. The input handlers store rounded X and Y values. Each
 * Update maps them through YawCurve, adds the results to yaw and to the pitch in
 * CurrentMovementRotation, and reports both back through EventManager. Pitch is read differently
 * for tilt and touch control and is clamped to MinYawAngle and MaxYawAngle, which CameraZoom
 * changes per zoom level. While a target is locked, DoLogic hands off to the base lock logic.
 */
using UnityEngine;

public class GameCamera : RCCCamera
{

    [Header("Custom Tilt Properties")]
    
    public AnimationCurve YawCurve;

    private float baseY;
    private float curX;
    public float curY;
    private float baseHeighOffset;
    private float maxPitch;
    
    [Header("Minimap")]
    public Transform MinimapCamera;
    private Transform lockTarget;
    
    private float offsetRange = 2f;
    
    private ControlType rotateControlInput = ControlType.Touch;
    [Header("GameCamera")]
    public float HoriontalSpeed = 5f;
    public float VerticalSpeed = 1.0f;

    public float MaxYawAngle = 20;
    public float MinYawAngle = -20;

    protected override void OnEnable()
    {
        base.OnEnable();

        EventManager.OnYAccelerationSet += EventManager_OnYAccelerationSet;
        EventManager.OnXAccelerationChanged += EventManager_OnXAccelerationChanged;
        EventManager.OnYAccelerationChanged += EventManager_OnYAccelerationChanged;
        EventManager.OnRotateControlSetupChanged += SetControlType;
        EventManager.OnRegisterPlayer += RegisterPlayer;
        EventManager.OnTargetLocked += EventManager_OnTargetLocked;

        // save position for maxYawSpeed limit
        baseY = -0.5f;
        baseHeighOffset = heightOffset;
        maxPitch = baseHeighOffset + offsetRange * 2;
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        EventManager.OnYAccelerationSet -= EventManager_OnYAccelerationSet;
        EventManager.OnXAccelerationChanged -= EventManager_OnXAccelerationChanged;
        EventManager.OnYAccelerationChanged -= EventManager_OnYAccelerationChanged;
        EventManager.OnRotateControlSetupChanged -= SetControlType;
        EventManager.OnRegisterPlayer -= RegisterPlayer;
        EventManager.OnTargetLocked -= EventManager_OnTargetLocked;
    }

    protected override void Start()
    {
        base.Start();
        EventManager.GetCameraControl(SetControlType);
    }

    private void EventManager_OnTargetLocked(Transform item)
    {
        if (item != null)
        {
            // Only a new root resets lastYaw, so repeated lock events on the same object keep it
            // unchanged.
            if (lockTarget != item.root)
            {
                lockTarget = item.root;
                lastYaw = yaw;
            }
        }
        else
        {
            lockTarget = null;
            // On release, yaw is taken from the current local rotation, so the free camera carries
            // on from where the lock left it.
            yaw = transform.localEulerAngles.y;
        }
    }

    protected override void Update()
    {
        base.Update();

        //Calculate Horizontal Rotation (x axis)

        float inputX = curX;
        // The curve is evaluated on the input's magnitude and the sign is applied afterwards, so
        // left and right input of the same size turn equally far.
        var sign = Mathf.Sign(inputX);
        float multiplier = YawCurve.Evaluate(inputX * sign);
        yaw += multiplier * sign * HoriontalSpeed;
        
        Vector3 currentRotation = transform.eulerAngles;
        EventManager.CameraYawChanged(currentRotation.y);

        //Calculate Vertical Rotation (y axis)
       
        
        float result = 0;
        float hMod = 0;
        
        float sensitivity = 0.4f;
        float input = 0;
        
        switch (rotateControlInput)
        {
            case ControlType.Tilt:
                result = curY + 1;
                hMod = 0.4f;
                sensitivity = 0.4f;
                
                // curY is shifted by 1 and measured against 0.4, so curY -0.6 gives input 0, and
                // curY -0.5 gives 0.5 / 0.4 - 1 = 0.25; the result is clamped to ±0.4.
                input = Mathf.Clamp((result / hMod) - 1, -sensitivity, sensitivity);
                
                sign = Mathf.Sign(input);
                multiplier = YawCurve.Evaluate(input * sign);
                break;
            
            case ControlType.Touch:
                result = curY;
                
                sign = Mathf.Sign(result);
                // Touch pitch is negated relative to tilt.
                multiplier = -YawCurve.Evaluate(result * sign);
                break;

            default:
                // Any other control type leaves pitch unchanged.
                sign = 0;
                multiplier = 0;
                break;
        }
        
        CurrentMovementRotation.x += multiplier * sign * VerticalSpeed;
        CurrentMovementRotation.x = Mathf.Clamp(CurrentMovementRotation.x, MinYawAngle, MaxYawAngle);
        
        EventManager.CameraPitchChanged(CurrentMovementRotation.x);

        //minimap
        if (MinimapCamera != null && playerCar != null)
        {
            MinimapCamera.transform.position = new Vector3(playerCar.transform.position.x, MinimapCamera.transform.position.y, playerCar.transform.position.z);
        }
    }

    protected override void DoLogic()
    {
        if (lockTarget)
        {
            base.DoLockLogic();
        }
        else
        {
            base.DoLogic();
        }
        
    }

    private void SetControlType(int control)
    {
        rotateControlInput = (ControlType) control;
    }
    
    private void EventManager_OnYAccelerationSet(float input)
    {
        // Rounded to one decimal, e.g. 0.46 becomes 0.5.
        baseY = Mathf.Round(input * 10f) / 10;
    }

    private void EventManager_OnXAccelerationChanged(float input)
    {
        // Rounded to two decimals, e.g. 0.567 becomes 0.57.
        curX = Mathf.Round(input * 100f) / 100;
    }

    private void EventManager_OnYAccelerationChanged(float input)
    {
        curY = Mathf.Round(input * 100f) / 100;
    }

    private void RegisterPlayer(Transform playerTransform)
    {
        playerCar = playerTransform;
        playerRigid = playerTransform.GetComponent<Rigidbody>();
        yaw = playerCar.transform.eulerAngles.y;
         // Yaw is seeded from the player's heading before ForceSnap, so the snap uses the car's
         // current direction.
         ForceSnap();
    }


}
