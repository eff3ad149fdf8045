/*
 * Action that slows the aircraft each tick while Target is nearer than DistanceToDeAccelerate, and
 * otherwise speeds it up. ForceThrottle makes it always speed up. It runs until aborted and fails
 * with no target.
 */
using UnityEngine;

using BehaviorDesigner.Runtime;

using BehaviorDesigner.Runtime.Tasks;



[TaskCategory( "WarShip/AirCraft/Movement" )]

public class Throttle: Action

{

	public SharedTransform Target;

	public float DistanceToDeAccelerate;



	public SharedBool ForceThrottle;



	AirCraftController craft;



	public override void OnAwake()

	{

		craft = gameObject.GetComponent<AirCraftController>();

	}



	public override TaskStatus OnUpdate()

	{

		if(Target.Value == null)

			return TaskStatus.Failure;



		Vector3 toTarget = Target.Value.position - transform.position;



		// Squared lengths are compared, so a distance of 20 is checked as 400.
		if(!ForceThrottle.Value && toTarget.sqrMagnitude < DistanceToDeAccelerate * DistanceToDeAccelerate)

		{

			craft.DeAccelerate();



		}

		else

		{

			craft.Accelerate();

		}



		return TaskStatus.Running;

	}



}
