/*
 * Handles base ship movement. Each Navigation call turns the throttle, brake and steer inputs into
 * a target speed and turning rate, eases toward them, rotates the transform and clears the inputs,
 * so input must be supplied again before each call. IncreaseSpeed adds a timed boost, and
 * SetShipSize records the ship's size with EventManager.
 */
using UnityEngine;

public class Ship : MonoBehaviour
{
    [Header("Ship Movement")]
    public float Speed;
    public float Acceleration;
    public float RotationSpeed;

    protected float steerInput;
    protected float throttleInput;
    protected float brakeInput;

    protected float currentSpeed;

    protected float currentRotation;

	public Rigidbody Rigidbody { get; protected set; }
    public float ShipSize { get; protected set; }

    public float CurrentSpeed
    {
        get
        {
            return currentSpeed;
        }
    }

    protected float speedIncrease;
    
    protected virtual void OnEnable()
    {
        Rigidbody = GetComponent<Rigidbody>();
    }

    protected virtual void OnDisable()
    {

    }

    protected virtual void Start()
    {

    }

    protected virtual void Update()
    {
    }

    protected virtual void FixedUpdate()
    {
        
    }

    protected void IncreaseSpeed(float amount, float time)
    {
        speedIncrease = amount;
        // Each call schedules its own reset, so an older pending reset still zeroes a newer boost
        // when it fires.
        Invoke("ResetSpeedIncrease", time);
    }

    private void ResetSpeedIncrease()
    {
        speedIncrease = 0f;
    }

    protected virtual void Navigation()
    {
        var speed = (Speed + speedIncrease) * (throttleInput + -brakeInput);

        if (currentSpeed != speed)
        {
            var accel = Acceleration;

            // Without braking the ship does not slow down, because accel 0 holds currentSpeed
            // where it is. Example: with Speed 10 and the throttle released, the target is 0 but
            // the speed stays at 10. Brake 1 targets -10 and slows the ship at Acceleration per
            // second.
            if (currentSpeed > speed && brakeInput == 0.0f)
            {
                accel = 0;
            }

            currentSpeed = Mathf.MoveTowards(currentSpeed, speed, Time.deltaTime * accel);
            OnSpeedChanged();
        }

        var speedPercent = currentSpeed / Speed;
        var speedFactor = Mathf.Clamp01(0.4f + Mathf.Abs(speedPercent));
        // Turning scales with speed, never below 0.4 of RotationSpeed, and reverses direction when
        // the ship travels backward. At a standstill the sign is -1.
        var rotation = RotationSpeed * steerInput * speedFactor * (speedPercent != 0 ? Mathf.Sign(speedPercent) : -1);

        if (rotation != currentRotation)
        {
            currentRotation = Mathf.MoveTowards(currentRotation, rotation, Time.deltaTime * RotationSpeed);
        }

        Vector3 newRot = Vector3.up * Time.deltaTime * currentRotation;
        transform.Rotate(newRot);       

        steerInput = 0;
        throttleInput = 0;
        brakeInput = 0;
    }

    protected virtual void OnSpeedChanged()
    {
        
    }

    public void SetShipSize(float size)
    {
        ShipSize = size;
        EventManager.RegisterShipSize(transform, ShipSize);
    }
}
