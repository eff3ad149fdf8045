/*
 * Moves an aircraft every physics step along its own forward axis and steers it toward a stored
 * horizontal heading. Behaviour-tree tasks call TurnLeft, TurnRight and HeadForward to set the
 * bank direction, and FixedUpdate reads it through Turn. Accelerate and DeAccelerate move Throttle
 * within MinThrottle and MaxThrottle. HeadUp starts a pitch-up tween and sets a flag that stops
 * Turn from rotating the transform from then on.
 */
using UnityEngine;

using DG.Tweening;





public class AirCraftController: MonoBehaviour
{

	private Vector3 heading;

	private float currentBanking;



	private Vector3 currentVelocity;






	private bool headingUp;

	public float MaxVelocity = 5;



	public float BankingLimit = 12f;

	public float BankingSpeed = 50f;

	private float CurrentBankingSpeed = 50f;



	public float Throttle = 1;

	public float MaxThrottle = 0.7f;

	public float MinThrottle = 0.4f;

	public float Acceleration = 10f;





	private BankDirection currentDirection = BankDirection.None;

	private BankDirection LastDirection = BankDirection.None;



	private void Start()
	{

		heading = transform.forward;

	}





	private void FixedUpdate()
	{

		Turn( currentDirection );

		heading.Normalize();



		// One unit of the facing is added each step and Throttle then scales the whole sum, so the
		// velocity settles near t/(1-t) along forward. For example, 0.7 gives about 2.33 units per
		// step and 0.4 gives about 0.67. At Throttle 1, the starting value, the sum keeps growing
		// until the cap below holds it.
		currentVelocity += transform.forward;



		currentVelocity *= Throttle;

		if(currentVelocity.sqrMagnitude > (MaxVelocity * MaxVelocity))

		{

			currentVelocity.Normalize();

			currentVelocity *= MaxVelocity;

		}



		// The velocity is applied per step and is not scaled by time, so distance per second
		// depends on the fixed step rate.
		transform.position += currentVelocity;



	}

	private void Turn( BankDirection direction )

	{

		switch( direction )

		{

			case BankDirection.Left:

				CurrentBankingSpeed += Time.deltaTime * 600f;

				currentBanking += -CurrentBankingSpeed * Time.deltaTime;



				// With BankingSpeed 50 and a 0.02 s step, the heading is yawed by 1°. The Slerp
				// midpoint lies 0.5° off, and adding it to the heading turns the sum by about
				// 0.25°. FixedUpdate then normalizes the heading.
				heading += Vector3.Slerp(( Quaternion.Euler( 0, -BankingSpeed * Time.deltaTime, 0 ) * heading ), heading, 0.5f);

				break;

			case BankDirection.Right:

				CurrentBankingSpeed += Time.deltaTime * 600f;

				currentBanking += CurrentBankingSpeed * Time.deltaTime;



				heading += Vector3.Slerp(( Quaternion.Euler( 0, BankingSpeed * Time.deltaTime, 0 ) * heading ), heading, 0.5f);

				break;

			case BankDirection.None:

				break;



		}

		if(!headingUp)

		{

			Quaternion rotateTo;

			rotateTo = Quaternion.FromToRotation(transform.forward, heading) * transform.rotation;



			// Slerp at 0.1 starts from rotateTo, so each step covers about 90% of the remaining
			// turn toward the heading.
			transform.rotation = Quaternion.Slerp(rotateTo, transform.rotation, 0.1f);

		}

	}



	private void LimitBanking( out float v )

	{

		v = currentBanking > BankingLimit ? BankingLimit : currentBanking;

		v = v < -BankingLimit ? -BankingLimit : v;

	}



	private bool WithinTurnHeading()

	{

		return Vector3.Angle(transform.forward, heading) < BankingLimit;

	}



	public void TurnLeft()

	{

		CurrentBankingSpeed = BankingSpeed;

		LastDirection = currentDirection;

		currentDirection = BankDirection.Left;

	}



	public void TurnRight()

	{

		CurrentBankingSpeed = BankingSpeed;

		LastDirection = currentDirection;

		currentDirection = BankDirection.Right;

	}



	public void HeadForward()

	{

		LastDirection = currentDirection;

		currentDirection = BankDirection.None;

	}



	public void HeadUp()

	{

		headingUp = true;

		// The flag is set before the tween so that Turn stops writing the rotation while the 5 s,
		// -45° local-X pitch runs.
		transform.DOLocalRotate(transform.localEulerAngles + new Vector3(-45f, 0f, 0f), 5f, RotateMode.FastBeyond360);

	}



	public void Accelerate()

	{

		// Each call moves Throttle by Acceleration times the step, which is 10 × 0.02 = 0.2. The
		// clamp drops the starting 1 to 0.7 on the first call.
		Throttle = Mathf.Clamp(Throttle + Acceleration * Time.deltaTime, MinThrottle, MaxThrottle);

	}



	public void DeAccelerate()

	{

		Throttle = Mathf.Clamp(Throttle - Acceleration * Time.deltaTime, MinThrottle, MaxThrottle);

	}

}
