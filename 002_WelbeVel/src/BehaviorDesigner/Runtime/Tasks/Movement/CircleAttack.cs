using System.Collections;

using UnityEngine;



namespace BehaviorDesigner.Runtime.Tasks.Movement

{

	/// <summary>
	/// Circles the target on the NavMesh, stepping between points on a ring of CircleRadius around
	/// it.
	/// </summary>
	[TaskDescription( "Follows the specified target using the Unity NavMesh." )]

	[TaskCategory( "Movement" )]

	[HelpURL( "http://www.opsive.com/assets/BehaviorDesigner/Movement/documentation.php?id=23" )]

	[TaskIcon( "Assets/Behavior Designer Movement/Editor/Icons/{SkinColor}FollowIcon.png" )]

	public class CircleAttack: NavMeshMovement

	{

		[Tooltip( "The GameObject that the agent is following" )]

		public SharedGameObject target;

		[Tooltip( "the ai always keep circling" )]

		public SharedBool KeepCircling;

		[Tooltip( "the ai moves to the next point on interval" )]

		public SharedBool CircleOnInterval;

		[Tooltip( "the ai moves somewhere on the circle after taking damage" )]

		public SharedBool NewPositionOnDamage;

		[Tooltip( "the size of the circle that the ai will follow" )]

		public SharedFloat CircleRadius = 30f;

		public SharedFloat Interval = 5f;



		private Vector3 firingPosition;

		private Vector3 lastCirclePosition;

		private bool hasMoved;

		private float angle;

		/// <summary>
		/// 0 steps the angle up and 1 steps it down; it flips after changeSideOn steps.
		/// </summary>
		private int moveToSide;

		private int timesAnglesChanged;

		private int changeSideOn;

		private Vector3 lastTargetPosition;

		private global::Health objectHealth;

		private bool startAngle = true;

		private float lastHealth;



		public override void OnStart()

		{

			base.OnStart();

			hasMoved = false;



			// With neither mode chosen the agent would never move again, so KeepCircling is forced
			// on.
			if(!KeepCircling.Value && !CircleOnInterval.Value)

			{

				KeepCircling.Value = true;

				Debug.Log( "Behavoir CircleAttack: no circling method has been chosen, now set to KeepCircling" );

			}



			moveToSide = Random.Range( 0, 2 );

			// angle is a fraction of a full turn from 0 to 1, so it starts at 0 or 1.
			angle = moveToSide;



			// this decides how many times the ai has to move before it changes to the other side of the circle

			changeSideOn = Random.Range( 3, 15 );

			// target must be set before the task starts; it is dereferenced without a check.
			lastTargetPosition = target.Value.transform.position;



			// startAngle is for when the ai first needs to go on to the circle, no matter from where it started

			startAngle = true;



			objectHealth = gameObject.transform.root.GetComponent<global::Health>();

			if(objectHealth != null)

			{

				lastHealth = objectHealth.CurrentHealth;

			}



		}



		public override TaskStatus OnUpdate()

		{

			// Health may not exist yet at start, so it is looked up again each tick until found.
			if(objectHealth == null)

			{

				objectHealth = gameObject.transform.root.GetComponent<global::Health>();

				if(objectHealth != null)

					lastHealth = objectHealth.CurrentHealth;

			}



			// check if the target has move before going back to its straight tasks

			IsTargetMoving();



			if(NewPositionOnDamage.Value)

			{

				CheckObjectHealth();

			}





			if(!hasMoved)

			{

				// first move is always up to a random size deciding by the "Random.Range(0, 2);"

				if(startAngle)

				{

					SetStartAngle();

				}

				else

				{

					SetAngle();

				}



				lastCirclePosition = RandomCircle(target.Value.transform.position, CircleRadius.Value, angle);



				SetDestination(lastCirclePosition);

				hasMoved = true;

				if(CircleOnInterval.Value)

				{

					StartCoroutine(Reset(Interval.Value));

				}

			}



			// Arrival means within 5 units, as 25 is a squared distance.
			if(Vector3.SqrMagnitude(transform.position - lastCirclePosition) < 25)

			{

				if(KeepCircling.Value)

				{

					SetAngle();

					hasMoved = false;

				}

				else

				{

					Stop();

				}

			}



			return TaskStatus.Running;

		}



		/// <summary>
		/// In interval mode, picks the next point after the given seconds whether or not the last
		/// one was reached.
		/// </summary>
		private IEnumerator Reset(float time)

		{

			yield return new WaitForSeconds(time);

			if(startAngle)

			{

				SetStartAngle();

			}

			else

			{

				SetAngle();

			}

			hasMoved = false;

		}



		/// <summary>
		/// Steps the angle by 0.1, or a tenth of the circle, wrapping between 0 and 1.
		/// </summary>
		private void SetAngle()

		{

			if(timesAnglesChanged == changeSideOn)

			{

				if(moveToSide == 0)

				{

					moveToSide = 1;

				}

				else

				{

					moveToSide = 0;

				}

				// After the side flips the counter restarts and a new threshold from 3 to 14 is
				// drawn.
				timesAnglesChanged = 0;

				changeSideOn = Random.Range(3, 15);

			}



			if(moveToSide == 0)

			{

				angle += 0.1f;

				if(angle == 1.1f)

				{

					angle = 0f;

				}

			}

			else

			{

				angle -= 0.1f;

				if(angle <= 0)

				{

					angle = 1;

				}

			}



			timesAnglesChanged++;

		}



		private void SetStartAngle()

		{

			//check if the ai is behind the target or infront of the target

			Vector3 crossVector = Vector3.Cross(Vector3.up, target.Value.transform.position);

			angle = Vector3.Angle(transform.position, target.Value.transform.position);

			float sign = Mathf.Sign(Vector3.Dot(transform.position, crossVector));

			float signedAngle = sign * angle;

			// Degrees to a fraction of a full turn from 0 to 1, e.g. -90 gives 0.75.
			angle = Mathf.Repeat(signedAngle / 360f, 1);

			timesAnglesChanged++;



			startAngle = false;

		}



		private Vector3 RandomCircle

		(

			Vector3 center,

			float radius,

			float angle

		)

		{

			// Fraction to degrees; for example, 0.25 gives 90 degrees, the point at center plus
			// radius on X.
			float ang = angle * 360;



			Vector3 pos;

			pos.x = center.x + radius * Mathf.Sin(ang * Mathf.Deg2Rad);

			pos.y = center.y;

			pos.z = center.z + radius * Mathf.Cos(ang * Mathf.Deg2Rad);



			return pos;

		}



		public override void OnReset()

		{

			base.OnReset();

			target = null;

		}



		private void IsTargetMoving()

		{

			//check if target has moved, if it moved we compare the new position so we can make some new tasks, then we give in the last position

			if(Vector3.SqrMagnitude(target.Value.transform.position - lastTargetPosition) > 25)

			{

				if(CircleOnInterval.Value)

				{

					StartCoroutine(Reset(Interval.Value));

					// In interval mode, the coroutine picks the next point, so the next tick picks
					// none.
					hasMoved = true;

				}

				else

				{

					SetAngle();

					hasMoved = false;

				}



				lastTargetPosition = target.Value.transform.position;

			}

		}



		private void CheckObjectHealth()

		{

			if(objectHealth != null)

			{

				// not the best way to check if health is dropping because it will break if health gets regenerated over some intervals, the health will drop as they are in battle

				// so we don´t call ReceiveDamage everytime

				if(lastHealth > objectHealth.CurrentHealth)

				{

					lastHealth = objectHealth.CurrentHealth;

					SetAngle();



					lastCirclePosition = RandomCircle(target.Value.transform.position, CircleRadius.Value, angle);

					SetDestination(lastCirclePosition);

				}

			}

		}



		public override void OnEnd()

		{

			base.OnEnd();

			// The next start places the agent onto the circle again from wherever it is.
			startAngle = true;

		}

	}

}
