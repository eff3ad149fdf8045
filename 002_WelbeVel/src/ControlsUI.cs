/*
 * Lets the player choose movement controls (Paddels or Joystick), camera rotation controls (Tilt
 * or Touch) and auto aim through UI buttons. On enable it registers callbacks with EventManager,
 * hooks each present button's click to a handler, and marks the buttons that match the values
 * stored on Account. Each movement or rotation handler keeps its pair of buttons mutually selected
 * and then sends the choice to EventManager as an int. The aim handler writes the toggle's state
 * to Account and EventManager. Every button is optional, so each use is null-checked.
 */
using UnityEngine;

public class ControlsUI : MonoBehaviour
{
    public WelbeVel.UI.UIButton PaddelsButton;
    public WelbeVel.UI.UIButton JoystickButton;
    public WelbeVel.UI.UIButton TiltButton;
    public WelbeVel.UI.UIButton TouchButton;
    public WelbeVel.UI.UIButton AimToggleButton;

    // The listeners added in OnEnable, kept so that OnDisable removes the same ones.
    UnityEngine.Events.UnityAction onPaddels, onJoystick, onTilt, onTouch;

    public void Awake()
    {
        // This runs on the first launch only, while the stored flag is still 0: Joystick becomes
        // the movement control and the flag is set to 1, so later launches keep whatever the
        // player picked.
        if (SecurePlayerPrefs.GetInt("FirstTimeControlsSet", 0) == 0)
        {
            WelbeVel.Singleton<Account>.Instance.MovementControls = ThrottleType.Joystick;
            SecurePlayerPrefs.SetInt("FirstTimeControlsSet", 1);
        }
    }

    protected virtual void OnEnable()
    {
        // These callbacks cast the int they receive back to ControlType or ThrottleType and send
        // it through the same handlers the buttons use.
        EventManager.GetCameraControl(a => OnRotateControls((ControlType)a));
        EventManager.GetMovementControl(a => OnMovementControls((ThrottleType)a));
        if (PaddelsButton != null)
        {
            PaddelsButton.onClick.AddListener(onPaddels = () => OnMovementControls(ThrottleType.Paddels));
        }
        if (JoystickButton != null)
        {
            JoystickButton.onClick.AddListener(onJoystick = () => OnMovementControls(ThrottleType.Joystick));
        }
        if (TiltButton != null)
        {
            TiltButton.onClick.AddListener(onTilt = () => OnRotateControls(ControlType.Tilt));
        }
        if (TouchButton != null)
        {
            TouchButton.onClick.AddListener(onTouch = () => OnRotateControls(ControlType.Touch));
        }
        if (AimToggleButton != null)
        {
            // The aim handler is passed as a method group, and delegates for the same method and
            // target compare equal, so OnDisable can remove it without a stored field.
            AimToggleButton.onClick.AddListener(OnToggleAim);
        }
        // Button states are rebuilt from the values on Account every time the panel is enabled.
        if (PaddelsButton != null)
        {
            PaddelsButton.Selected = WelbeVel.Singleton<Account>.Instance.MovementControls == ThrottleType.Paddels;
        }
        if (JoystickButton != null)
        {
            JoystickButton.Selected = WelbeVel.Singleton<Account>.Instance.MovementControls == ThrottleType.Joystick;
        }
        if (TiltButton != null)
        {
            TiltButton.Selected = WelbeVel.Singleton<Account>.Instance.RotateControls == ControlType.Tilt;
        }
        if (TouchButton != null)
        {
            TouchButton.Selected = WelbeVel.Singleton<Account>.Instance.RotateControls == ControlType.Touch;
        }

        if (AimToggleButton != null)
        {
            AimToggleButton.Selected = WelbeVel.Singleton<Account>.Instance.AutoAim;
        }
    }

    protected void OnDisable()
    {
        if (PaddelsButton != null)
        {
            PaddelsButton.onClick.RemoveListener(onPaddels);
        }
        if (JoystickButton != null)
        {
            JoystickButton.onClick.RemoveListener(onJoystick);
        }
        if (TiltButton != null)
        {
            TiltButton.onClick.RemoveListener(onTilt);
        }
        if (TouchButton != null)
        {
            TouchButton.onClick.RemoveListener(onTouch);
        }
        if (AimToggleButton != null)
        {
            AimToggleButton.onClick.RemoveListener(OnToggleAim);
        }
    }

    /// <summary>
    /// Only the button that matches throttleType is marked selected, so choosing Joystick deselects
    /// Paddels and the reverse; then the choice is broadcast.
    /// </summary>
    protected virtual void OnMovementControls(ThrottleType throttleType)
    {
        if (PaddelsButton != null)
        {
            PaddelsButton.Selected = throttleType == ThrottleType.Paddels;
        }
        if (JoystickButton != null)
        {
            JoystickButton.Selected = throttleType == ThrottleType.Joystick;
        }
        EventManager.SetMovementControl((int)throttleType);
    }

    protected virtual void OnRotateControls(ControlType rotateControls)
    {
        if(TiltButton != null)
        {
            TiltButton.Selected = rotateControls == ControlType.Tilt;
        }
        if (TouchButton != null)
        {
            TouchButton.Selected = rotateControls == ControlType.Touch;
        }
        EventManager.SetCameraControl((int)rotateControls);
    }

    /// <summary>
    /// Copies the toggle's current Selected value into Account.AutoAim and passes the same value to
    /// EventManager.ToggleTargeting; with no toggle button assigned, nothing changes.
    /// </summary>
    protected virtual void OnToggleAim()
    {
        if (AimToggleButton != null)
        {
            WelbeVel.Singleton<Account>.Instance.AutoAim = AimToggleButton.Selected;
            EventManager.ToggleTargeting(AimToggleButton.Selected);
        }
    }
}
