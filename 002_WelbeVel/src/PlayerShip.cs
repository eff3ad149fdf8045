/*
 * Turns input events from EventManager into the steering, throttle and brake values that
 * Ship.Navigation reads, clamping each one. Bank computes a cosmetic roll, a rocking pitch and a
 * bob for ShipObject. The class reports itself as the player controller and registers its
 * transform with EventManager on Start.
 */
using UnityEngine;

public class PlayerShip : CharacterShip
{
    [Header("Bank")]
    public GameObject ShipObject;
    public AnimationCurve BankCurve;
    public float MaxSideBank = 10.0f;
    public float MaxForwardBank = 3.0f;
    public float ForwardBankSpeed = 1.0f;
    public float SideBankSpeed = 10.0f;

    private float currentSideBank;
    private float currentForwardBank;
    private float currentBuoyancy;
    private float forwardBankDir = 1.0f;

    private EVP.VehicleController edyController;

    public override bool IsPlayerController
    {
        get
        {
            return true;
        }
    }

    protected override void OnEnable()
    {
        base.OnEnable();

        edyController = GetComponent<EVP.VehicleController>();

        EventManager.OnBrakeInputChanged += EventManager_OnBrakeInputChanged;
        EventManager.OnSteeringInputChanged += EventManager_OnSteeringInputChanged;
        EventManager.OnThrottleInputChanged += EventManager_OnThrottleInputChanged;
    }

    protected override void Update()
    {
        base.Update();
    }

    protected override void Start()
    {
        base.Start();

        EventManager.RegisterPlayer(transform);
    }

    private void Bank()
    {
        // A full steer of 1 targets a roll of -10 degrees. Easing back toward level runs five
        // times faster than leaning out.
        float sideBank = 10* -steerInput;
		if (sideBank != currentSideBank)
        {
			float lerpSpeed = Mathf.Abs(sideBank) > Mathf.Abs(currentSideBank) ? SideBankSpeed : SideBankSpeed * 5.0f;
            currentSideBank = Mathf.MoveTowards(currentSideBank, sideBank, Time.deltaTime * lerpSpeed);
        }

        // fwdLerp runs from 0.3 at rest to 1.3 at full Speed. It scales the pitch target, the
        // pitch rate and the bob. When the pitch reaches its target the direction flips, so the
        // bow rocks up and down. Example: with MaxForwardBank 3 at full speed, the pitch rocks
        // between 3.9 and -3.9.
        var fwdLerp = 0.3f + Mathf.Clamp01(Mathf.Abs(currentSpeed) / Speed);
        var fwdBankSpeed = ForwardBankSpeed * fwdLerp;
        var forwardBank = MaxForwardBank * forwardBankDir * fwdLerp;

        if (forwardBank != currentForwardBank)
        {
            currentForwardBank = Mathf.MoveTowards(currentForwardBank, forwardBank, Time.deltaTime * fwdLerp * fwdBankSpeed);
        }
        else
        {
            forwardBankDir *= -1.0f;
        }

        var buoyancy = 0.5f * forwardBankDir * fwdLerp;

        if (buoyancy != currentBuoyancy)
        {
            currentBuoyancy = Mathf.MoveTowards(currentBuoyancy, buoyancy, Time.deltaTime * fwdBankSpeed * fwdLerp * 0.5f);
        }

        // The curve takes how far the pitch has moved toward its target, from 0 to 1, and scales
        // both the pitch and the height.
        var rotFactor = BankCurve.Evaluate(Mathf.Abs(currentForwardBank / forwardBank));

        ShipObject.transform.localEulerAngles = new Vector3(rotFactor * currentForwardBank, ShipObject.transform.localEulerAngles.y, currentSideBank);
        ShipObject.transform.localPosition = new Vector3(ShipObject.transform.localPosition.x, rotFactor * currentBuoyancy, ShipObject.transform.localPosition.z);
    }

    private void EventManager_OnThrottleInputChanged(float input)
    {
        // Input events add deltas to these values. The totals are clamped, throttle and brake to
        // 0..1 and steering to -1..1, and Ship.Navigation zeroes them each time it runs.
        throttleInput = Mathf.Clamp01(throttleInput + input);
    }

	private void EventManager_OnBrakeInputChanged(float input)
	{
        brakeInput = Mathf.Clamp01(brakeInput + input);
    }

	private void EventManager_OnSteeringInputChanged(float input)
	{
        steerInput = Mathf.Clamp(steerInput + input, -1, 1);
    }
}
