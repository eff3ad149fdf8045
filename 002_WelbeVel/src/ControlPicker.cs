/*
 * Shows the camera control mode on a button label and lets the player cycle through the modes,
 * keeping index and the label in step with the value EventManager stores.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class ControlPicker : MonoBehaviour
{
    public Text buttonText;

    ControlType rotateControlInput;
    int index = 0;

    // Use this for initialization
    void Start()
    {
        EventManager.GetCameraControl(SetControlType);
    }

    void SetControlType(int control)
    {
        rotateControlInput = (ControlType)control;
        index = control;
        switch (rotateControlInput)
        {
            case ControlType.Tilt:
                break;
            case ControlType.Touch:
                break;
        }
        buttonText.text = rotateControlInput.ToString();
    }


    public void SwitchControls()
    {
        index++;
        // Wraps to 0 once the incremented index names no ControlType member, so cycling only
        // reaches members numbered in an unbroken run from 0.
        if (!Enum.IsDefined(typeof(ControlType), index))
        {
            index = 0;
        }
        SetControlType(index);
        EventManager.SetCameraControl(index);
    }
}
