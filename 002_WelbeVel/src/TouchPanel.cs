using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;

/// <summary>
/// Swipe panel that builds a decaying force from finger movement and sends it as X and Y
/// acceleration.
/// </summary>
public class TouchPanel : MonoBehaviour , IPointerDownHandler, IPointerUpHandler, IDragHandler {
    // Origin of mouse down (not known yet)
    Vector2 origin;
    // Drag-factor per second to come to a stop
    public float Drag = 0.98f;
    // Acceleration multiplier
    public float Multiplier = 1.0f;
    // Accumulated forces
    Vector2 force = new Vector2();
    Vector2 forceBuffer = new Vector2();
    Vector2 dragbuffer = new Vector2();
    // Events
    public UnityEvent OnTouch;
    public UnityEvent OnRelease;
    // Reference to player's transform

    private Transform target;

    void OnEnable()
    {
        EventManager.OnTargetLocked += EventManager_OnTargetLocked;
    }
    void OnDisable()
    {
        EventManager.OnTargetLocked -= EventManager_OnTargetLocked;

        // Zeroes the outputs so a decaying force is not left in effect while the panel is
        // disabled.
        EventManager.UpdateXAcceleration(0);
        EventManager.UpdateYAcceleration(0);
    }

    void EventManager_OnTargetLocked(Transform item)
    {
        if (item)
        {
            target = item;
        }
        else
        {
            target = null;
        }
    }

    // Sum the force caused by dragging the finger along

    public void OnDrag(PointerEventData eventData)
    {
        // Scaled by frame time, so the added force does not depend on the frame rate for a given
        // swipe speed.
        force += eventData.delta * Time.deltaTime * Multiplier;
    }

    // Pass the origin and execute OnTouch (if available)
    public void OnPointerDown(PointerEventData eventData) {
        origin = eventData.position;

        if (OnTouch != null)
            OnTouch.Invoke();
    }

    // Execute OnRelease (if available)
    public void OnPointerUp(PointerEventData eventData) {
        if (OnRelease != null)
            OnRelease.Invoke();
    }



    void Update() {
        // Slow down the force over time
        force *= Drag;

        EventManager.UpdateXAcceleration(force.x);
        EventManager.UpdateYAcceleration(force.y);
    }
}
