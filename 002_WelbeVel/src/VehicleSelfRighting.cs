/*
 * Checks once per second whether a living vehicle is stuck or tipped over and puts it back into
 * play. It counts as stuck when nearly at rest with throttle held while touching at least two
 * layer 25 objects. After three such checks it is lifted near the last contact point. A resting
 * vehicle with no grounded wheel is flipped upright if it lies on its roof, otherwise it is lifted
 * the same way. Collision callbacks and the throttle event keep the state the check reads, and
 * death stops the loop.
 */
using System.Collections;
using EVP;
using UnityEngine;

public class VehicleSelfRighting : MonoBehaviour
{
    private const float UPDATE_INTERVAL = 1f;

    private float notMovingTimer;
    private Rigidbody vehicleRigidbody;
    private VehicleController vehicleController;
    protected Health health;
    private bool throttle;
    private int hitCar;
    /// <summary>
    /// Null until the first layer 25 contact. After that it keeps the latest contact's position,
    /// even once the contact ends.
    /// </summary>
    private Vector3? resetPosition;
    /// <summary>
    /// Latches once the vehicle is found stuck and clears only when it moves, so the count goes on
    /// even after throttle is released.
    /// </summary>
    private bool bStuck = false;
    
    private void Start()
    {
        vehicleRigidbody = GetComponent<Rigidbody>();
        vehicleController = GetComponent<VehicleController>();
        health = GetComponent<Health>();

        if(health != null)
        {
            health.OnDeath += StopAllCoroutines;
        }

        StartCoroutine(SelfRightingCheck());
    }

    private void OnEnable()
    {
        EventManager.OnThrottleInputChanged += SetThrottleCheck;
    }

    private void OnDisable()
    {
        EventManager.OnThrottleInputChanged -= SetThrottleCheck;
    }

    public void SetThrottleCheck(float p_throttle)
    {
        // Any nonzero input counts as throttle held.
        throttle = p_throttle != 0 ? true : false;
    }

    private void OnCollisionEnter(Collision collision)
    {        
        if (collision.gameObject.layer != 25)
            return;
        hitCar++;
        resetPosition = collision.transform.position;
    }

    private void OnCollisionExit(Collision collision)
    {
        if (collision.gameObject.layer != 25)
            return;
        hitCar--;
        // Kept at zero or above when an exit arrives without a matching counted enter.
        if (hitCar < 0)
            hitCar = 0;
    }

    private IEnumerator SelfRightingCheck()
    {
        // Each pass waits one second, then starts the next pass as a new coroutine. Without a
        // Health component a pass does nothing but keep the loop going.
        yield return new WaitForSeconds(UPDATE_INTERVAL);
        if (health != null && health.IsAlive())
        {
            bool isGrounded = false;
            for (int i = 0; i < vehicleController.wheelData.Length; i++)
            {
                if (vehicleController.wheelData[i].grounded)
                {
                    isGrounded = true;
                }
            }

            // A squared speed under 0.1 means a speed under about 0.32 units per second.
            if (vehicleRigidbody.velocity.sqrMagnitude < 0.1f)
            {
                if ((throttle && hitCar >= 2) || bStuck)
                {
                    bStuck = true;
                    notMovingTimer++;
                    // Example: stuck on three checks in a row, the third check starts
                    // SetVehicleNearby, which resets the timer to zero.
                    if(notMovingTimer >= 3)
                    {
                        StartCoroutine(SetVehicleNearby());
                    }
                }
                    

                if (!isGrounded)
                {   
                    // Tilted more than 120 degrees from upright means it lies on its roof.
                    if (Vector3.Angle(transform.up, Vector3.up) > 120)
                        StartCoroutine(SetVehicleUpright());
					else
						StartCoroutine(SetVehicleNearby());
                }
            }
            else
            {
                notMovingTimer = 0;
                bStuck = false;
            }
        }
        StartCoroutine(SelfRightingCheck());
    }

    private IEnumerator SetVehicleUpright()
    {
        if(health != null && health.IsAlive())
        {
            transform.position = transform.position + Vector3.up * 0.5f;
            // Keeps only the yaw, turned half around, which clears the pitch and roll that left
            // the vehicle on its roof.
            transform.eulerAngles = new Vector3(0, transform.eulerAngles.y + 180, 0);

            vehicleRigidbody.velocity = Vector3.zero;
            // Velocity is zeroed and the body held kinematic for one frame, then handed back to
            // physics.
            vehicleRigidbody.isKinematic = true;
            notMovingTimer = 0;            
            yield return null;
            vehicleRigidbody.isKinematic = false;
        }
    }

    private IEnumerator SetVehicleNearby()
    {
        if(health != null && health.IsAlive())
        {
            Debug.Log("Checking: " + notMovingTimer);
            // Placed two units above the last layer 25 contact point, or above itself without one.
            transform.position = (resetPosition ?? transform.position) + Vector3.up * 2;

            vehicleRigidbody.velocity = Vector3.zero;
            vehicleRigidbody.isKinematic = true;
            notMovingTimer = 0;
            yield return null;
            vehicleRigidbody.isKinematic = false;
        }

    }
}
