/*
 * Runs a steering tutorial as a page sequence that reacts to the player's progress. Start locks
 * the camera on the player, hides most HUD controls and the Target object, and finds the player.
 * Update adds up the player's forward travel, and after more than 30 units it calls Rotation once.
 * Rotation listens for tilt changes and shows a page chosen by control type. After 3 seconds of
 * accumulated nonzero tilt, ShowRadar reveals Target and the radar, moves to the next page and
 * waits for a mission completion event. OnComplete then advances once more and deactivates the
 * tutorial. OnDisable removes every handler, so a tutorial that is disabled early leaves none
 * attached.
 */
using UnityEngine;

using System;

public class SteeringTutorial : UIPageSequence
{
    Player player;
    TouchPanel tp; 
    float DistanceChecker;
    float tempDist;

    public GameObject Target;
    bool IsMovingScreen;
    float ScreenTimer;

    bool rotationDone;

    // Use this for initialization
    void Start ()
    {
        EventManager.SetCameraControl(CameraControlType.FollowPlayerLock);
        player = GameObject.FindGameObjectWithTag("Player").GetComponent<Player>();
        rotationDone = false;
        
        // When no input controller exists, the HUD elements stay as they are and tp stays null.
        if (GUIInputController.Instance != null)
        {
            GUIInputController.Instance.TurnOffByName("Radar");
            GUIInputController.Instance.TurnOffByName("MissionObjectives");
            GUIInputController.Instance.TurnOffByName("Status");
            GUIInputController.Instance.TurnOffByName("Targetting");
            GUIInputController.Instance.TurnOffByName("NewControls/Fire");
            GUIInputController.Instance.TurnOffByName("NewControls/Zoom");
            GUIInputController.Instance.TurnOffByName("NewControls/Power-Ups");
            GUIInputController.Instance.TurnOffByName("NewControls/Pauze");

            Transform touch = GUIInputController.Instance.transform.Find("NewControls/TouchScreen");
            if (touch != null)
            {
                tp = touch.GetComponent<TouchPanel>();
            }
        }
        // Target stays hidden until ShowRadar, after the tilt step has been done.
        Target.SetActive(false);
	}
	
	// Update is called once per frame
	void Update ()
    {
        if (player != null)
        {
            // Only the z component of velocity is summed, and forward and backward movement cancel
            // out. The absolute value then measures net distance, so at 10 units per second the
            // total passes 30 just after 3 seconds.
            tempDist = tempDist + (player.Rigidbody.velocity.z * Time.deltaTime);
            DistanceChecker = Math.Abs(tempDist);

            if (!rotationDone && DistanceChecker > 30)
            {
                //Nach 30 meter rotation öffnen
                Rotation(); 
            }
        }

        if (IsMovingScreen == true)
        {
            // The timer only grows while the last tilt value was nonzero and is never reset, so
            // the 3 seconds can build up over several separate tilts.
            ScreenTimer = ScreenTimer + Time.deltaTime;
            if (ScreenTimer > 3)
            {
                ShowRadar();
                IsMovingScreen = false;
            }
        }
	}

    void Rotation()
    {
        //Rotation Text einblenden
        // Done once: the tilt handlers are added here only, and ShowRadar removes them.
        rotationDone = true;
        EventManager.OnYAccelerationChanged += OnTilt;
        EventManager.OnXAccelerationChanged += OnTilt;

        // Touch shows page 1 and accelerometer shows page 2; any other control type leaves the
        // current page.
        switch (WelbeVel.Singleton<Account>.Instance.RotateControls)
        {
            case ControlType.Touch:
                SkipTo(1);
                break;
            case ControlType.Accelerometer:
                //Post 30m
                SkipTo(2);
                break;
        }
    }

    void OnTilt(float v)
    {
        // Any nonzero value on either axis counts as tilting, and a zero from either axis pauses
        // the timer again.
        IsMovingScreen = Mathf.Abs(v) > 0;
    }

    void ShowRadar()
    {
        //Nach Rotation Text ausblenden
        Target.SetActive(true);
        // Detached here so further tilts no longer affect the timer.
        EventManager.OnYAccelerationChanged -= OnTilt;
        EventManager.OnXAccelerationChanged -= OnTilt;

        // Touch jumps to page 3 and accelerometer advances one page from where Rotation left it;
        // other control types change no page.
        switch (WelbeVel.Singleton<Account>.Instance.RotateControls)
        {
            case ControlType.Touch:
                //Post Radar Info Text
                SkipTo(3);
                rotationDone = true;
                break;
            case ControlType.Accelerometer:
                //Post 30m
                Next();
                rotationDone = true;
                break;
        }

        if (GUIInputController.Instance != null)
        {
            GUIInputController.Instance.TurnOnByName("Radar");
        }

        // Both a normal and a special mission completion close the tutorial, whichever comes
        // first.
        MissionEvents.OnMissionComplete += OnComplete;
        MissionEvents.OnSpecialMissionComplete += OnComplete;
    }

    void OnComplete()
    {
        //disable
        Next();
        // Both handlers are removed before deactivating, so a second completion event cannot call
        // Next again.
        MissionEvents.OnMissionComplete -= OnComplete;
        MissionEvents.OnSpecialMissionComplete -= OnComplete;
        this.gameObject.SetActive(false);
    }

    void OnDisable()
    {
        MissionEvents.OnMissionComplete -= OnComplete;
        MissionEvents.OnSpecialMissionComplete -= OnComplete;
        EventManager.OnYAccelerationChanged -= OnTilt;
        EventManager.OnXAccelerationChanged -= OnTilt;
    }
}
