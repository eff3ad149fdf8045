/*
 * Turns touch buttons, editor keyboard axes and, in tilt mode, the device accelerometer into
 * throttle, brake, steering and tilt values, and publishes them through EventManager every frame.
 * UI objects set press flags through the public toggle methods. Update reads those flags each
 * frame and falls back to the Vertical and Horizontal axes only when running in the editor.
 * EventManager callbacks choose which throttle control object is shown, and whether rotation uses
 * touch or tilt, which also shows or hides the touch screen.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class InputManager : MonoBehaviour
{
    public GameObject TouchControlsScreen;

    public GameObject[] SteeringControls;
    public GameObject[] ThrottleControls;

    float rightInput;
	float leftInput;
	float steerInput;

    protected bool _PressedThrottle;
    protected bool _PressedBrake;
    protected bool _PressedRight;
    protected bool _PressedLeft;     

    public float TiltSpeedX = 1f;
    public float TiltSpeedY = 1f;
    private ControlType rotateControlInput = ControlType.Touch;

    protected void Awake()
    {
        EventManager.OnMovementSetupChanged += OnMovementSetupChanged;
        EventManager.GetMovementControl(OnMovementSetupChanged);
    }

    protected void OnMovementSetupChanged(int index)
    {
        if(ThrottleControls == null)
        {
            return;
        }

        // Out-of-range indices are pulled into range: with three controls, 5 selects index 2 and
        // -1 selects index 0.
        index = Mathf.Clamp(index, 0, ThrottleControls.Length - 1);
        for(int i = 0; i < ThrottleControls.Length; i++)
        {
            // Each object is turned off first, so the chosen one is switched off and on again and
            // its components get OnDisable and OnEnable even if it was already active.
            ThrottleControls[i].SetActive(false);
            ThrottleControls[i].SetActive(index == i);
        }
    }

    protected void OnDestroy()
    {
        EventManager.OnMovementSetupChanged -= OnMovementSetupChanged;
    }

    void OnEnable()
    {
        EventManager.GetMovementControl(OnMovementSetupChanged);

        EventManager.OnRotateControlSetupChanged += SetControlType;
    }

    void OnDisable()
    {
        EventManager.OnRotateControlSetupChanged -= SetControlType;

        // Update stops running while disabled, so zeroing here keeps the last published values
        // from standing.
        EventManager.UpdateThrottleInput(0f);
        EventManager.UpdateBrakeInput(0f);
        EventManager.UpdateSteeringInput(0f);
    }

    void Start ()
    {      
        
        EventManager.GetCameraControl(SetControlType);

    }
	
	void Update ()
    {

        #region Tilting Controls


        if (rotateControlInput ==  ControlType.Tilt)
        {

            Vector3 dir = Vector3.zero;
            dir.x = Input.acceleration.x;
            dir.y = Input.acceleration.y;

            // clamp acceleration vector to unit sphere
            if (dir.sqrMagnitude > 1)
                dir.Normalize();



            // Example: readings (0.9, 0.9) have squared length 1.62, so they are normalized to
            // about (0.71, 0.71) before the speed factors scale them.
            EventManager.UpdateXAcceleration(dir.x * TiltSpeedX);
            EventManager.UpdateYAcceleration(dir.y * TiltSpeedY);

        }
        #endregion

        float throttleInput = 0f;
		float brakeInput = 0f;
		float steeringInput = 0f;


        if (_PressedThrottle)
            throttleInput = 1f;
        else if (Application.isEditor)
            throttleInput = Mathf.Clamp(Input.GetAxis("Vertical"), 0, 1f);

        // Brake takes the negative part of the same axis, flipped: Vertical at -0.6 gives brake
        // 0.6 and throttle 0.
        if (_PressedBrake)
            brakeInput = 1f;
        else if (Application.isEditor)
            brakeInput = Mathf.Clamp(Input.GetAxis("Vertical"), -1f, 0f) * -1;

        if (_PressedRight || _PressedLeft)
        {
            // Holding both sides gives 1 + -1 = 0, so steering stays at zero.
            steeringInput += (_PressedRight ? 1f : 0) + (_PressedLeft ? -1f : 0);
        }
        else if (Application.isEditor)
            steeringInput = Input.GetAxis("Horizontal");
               
        EventManager.UpdateThrottleInput(throttleInput);
        EventManager.UpdateBrakeInput(brakeInput);
        EventManager.UpdateSteeringInput(steeringInput);
        

    }

    void SetControlType(int control)
    {
        // Values other than Tilt and Touch are stored but leave the touch screen as it is.
        rotateControlInput = (ControlType)control;
        switch (rotateControlInput)
        {
            case ControlType.Tilt:
                TouchControlsScreen.SetActive(false);
                break;
            case ControlType.Touch:
                TouchControlsScreen.SetActive(true);
                break;
        }
    }

    public void OnSteeringInputChanged(float input)
    {
        // Update also publishes steering every frame, so a value sent here stands only until the
        // next Update.
        EventManager.UpdateSteeringInput(input);
    }

    public void PressFire()
    {
        EventManager.FireInput();
    }

    public void ToggleThrottle(bool state)
    {
        _PressedThrottle = state;
    }

    public void ToggleBrake(bool state)
    {
        _PressedBrake = state;
    }

    public void ToggleRight(bool state)
    {
        _PressedRight = state;
    }

    public void ToggleLeft(bool state)
    {
        _PressedLeft = state;
    }




}
