/*
 * Swaps a pooled full ship and a placeholder under this object, depending on whether the current
 * child is seen by a camera. SetShipPrefabs stores both prefabs and a layer callback and makes the
 * first request. After that, each change of visibility flips VisibilityState, and ToggleVisibility
 * hands the old child back through EventManager.ShipRecycle, requests the other prefab, parents it
 * at zero offset and subscribes to the single event that would flip the state back. Once the
 * root's Health reports death, visibility changes are ignored.
 */
using UnityEngine;


/// <summary>
/// This Script will be attached to a parent game object of the ship, the Placeholder and the ship are switched
/// </summary>
public class IsShipVisibleListener : MonoBehaviour
{

    Transform Currentship;
    IsShipVisible curShip;
    GameObject shipPrefab;
    GameObject placeholderPrefab;


    [HideInInspector]
    public bool VisibilityState;

    private void Start()
    {
        // A Health component on the root is required; its death event freezes switching, so
        // whatever object is showing at that moment stays.
        transform.root.GetComponent<Health>().OnDeath += isShipDead;
    }

    bool isAlive = true;

    System.Action<GameObject> setLayer;

    protected Database.Ship shipData;

    private Transform destroyedShip;

    private void OnDisable()
    {
        if (curShip != null)
        {
            curShip.BecameInVisible -= IsInvisible;
            curShip.BecameVisible -= IsVisible;
        }
    }

    /// <summary>
    /// Currentship is cleared after recycling, so a later ToggleVisibility does not hand the same
    /// object back a second time.
    /// </summary>
    public void Recycle()
    {
        ResetShip();
        EventManager.ShipRecycle(Currentship);
        Currentship = null;
    }

    /// <summary>
    /// Removes both handlers, as ToggleVisibility calls this after the state has already flipped.
    /// </summary>
    private void ResetShip()
    {
        if (curShip == null)
            return;
        curShip.BecameInVisible -= IsInvisible;
        curShip.BecameVisible -= IsVisible;
    }

    private void ToggleVisibility()
    {
        // Unity's overloaded equality makes this true once the component has been destroyed. In
        // that case the handlers are only unhooked from the old child and nothing new is
        // requested.
        if (this == null)
        {
            curShip.BecameInVisible -= IsInvisible;
            curShip.BecameVisible -= IsVisible;

            return;
        }
        if (Currentship != null)
        {
            // The old child is unhooked before it goes back to the pool, so its visibility events
            // can no longer reach this listener.
            ResetShip();
            EventManager.ShipRecycle(Currentship);
        }

        GameObject obj = null;
        if (VisibilityState)
            obj = EventManager.RequestEnemy(shipPrefab);
        else
            obj = EventManager.RequestEnemy(placeholderPrefab);

        if (obj != null)
        {
            obj.transform.SetParent(transform);
            obj.transform.localPosition = Vector3.zero;
            obj.transform.localEulerAngles = Vector3.zero;

            Currentship = obj.transform;

            curShip = obj.GetComponentInChildren<IsShipVisible>();

            // A requested object without IsShipVisible stays parented, but no event will ever
            // trigger another swap.
            if (curShip == null)
                return;

            if (setLayer != null)
                setLayer(this.gameObject);

            // A full ship only listens for becoming invisible and a placeholder only for becoming
            // visible, so each swap waits for exactly the opposite change.
            if (VisibilityState)
                curShip.BecameInVisible += IsInvisible;
            else
                curShip.BecameVisible += IsVisible;
        }
    }

    public void IsVisible()
    {
        SetVisibility(true);
    }

    public void IsInvisible()
    {
        SetVisibility(false);
    }

    public void SetVisibility(bool state)
    {
        if (isAlive)
        {
            // Repeated calls with the current state are ignored, so a ship is not recycled and
            // re-requested for nothing.
            if (VisibilityState != state) //Changed
            {
                VisibilityState = state;
                ToggleVisibility();
            }
        }
    }

    public void SetShipPrefabs(GameObject ship, GameObject placeholder, System.Action<GameObject> action)
    {
        shipPrefab = ship;
        placeholderPrefab = placeholder;
        setLayer = action;
        // With VisibilityState at its default of false, this first call requests the placeholder.
        ToggleVisibility();
    }

    private void isShipDead()
    {
        isAlive = false;
    }
}
