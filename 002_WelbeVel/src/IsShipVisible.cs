/*
 * Passes Unity's renderer visibility callbacks on as parameterless events, raising each one only
 * when it has at least one subscriber.
 */
using UnityEngine;

public class IsShipVisible : MonoBehaviour {

    public event EventManager.Event BecameVisible;
    public event EventManager.Event BecameInVisible;

    public void OnBecameVisible()
    {
        if (BecameVisible != null)
            BecameVisible();
    }

    public void OnBecameInvisible()
    {
        if (BecameInVisible != null)
            BecameInVisible();
    }

}
