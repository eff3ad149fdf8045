/*
 * Condition that succeeds when Target lies nearer than Distance, and fails when there is no
 * target.
 */
using UnityEngine;


using BehaviorDesigner.Runtime;

using BehaviorDesigner.Runtime.Tasks;



[TaskCategory( "WarShip/Basic" )]

public class WithinRange: Conditional

{

	public SharedTransform Target;

	public float Distance;

	public bool DiscardY;



	public override TaskStatus OnUpdate()

	{

		if(Target.Value != null)

		{



			Vector3 toTarget = Target.Value.position - transform.position;

			// With height ignored, an aircraft 50 above a ship that is 10 away horizontally passes
			// Distance 20, because 100 < 400.
			if(DiscardY)

				toTarget.y = 0;

			return toTarget.sqrMagnitude < Distance * Distance ? TaskStatus.Success : TaskStatus.Failure;

		}



		return TaskStatus.Failure;

	}

}
