/*
 * Each fixed step turns off every assigned toggle that is on while no finger touches the screen;
 * null slots are skipped.
 */
using UnityEngine;
using UnityEngine.UI;

public class InputToggles : MonoBehaviour
{
    public Toggle[] Toggles;

    void FixedUpdate()
    {
        foreach (Toggle t in Toggles)
        {
            if (t == null)
            {
                continue;
            }

            if (t.isOn && Input.touchCount == 0)
            {
                t.isOn = false;
            }

        }
    }
}
