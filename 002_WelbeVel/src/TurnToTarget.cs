/*
 * Action that steers the aircraft toward Target every tick. It keeps running and fails only when
 * there is no target.
 */
using UnityEngine;

using BehaviorDesigner.Runtime;

using BehaviorDesigner.Runtime.Tasks;



[TaskCategory( "WarShip/AirCraft/Movement" )]

public class TurnToTarget: Action

{

	public SharedTransform Target;



	AirCraftController craft;



	public override void OnAwake()

	{

		craft = gameObject.GetComponent<AirCraftController>();

	}



	public override TaskStatus OnUpdate()

	{

		if(Target.Value == null)

			return TaskStatus.Failure;



		float angle = Vector3.Angle(gameObject.transform.forward, Target.Value.position - transform.position);

		Vector3 cross = Vector3.Cross(gameObject.transform.forward, Target.Value.position - transform.position);



		// Within 10° the aircraft flies straight. Otherwise the sign of the cross product's y
		// picks the side: facing +z with the target along +x gives (0,1,0), which means a right
		// turn.
		if(angle > 10)

		{

			if(cross.y < 0)

			{

				craft.TurnLeft();

			}

			else

			{

				craft.TurnRight();

			}

		}

		else

		{

			craft.HeadForward();

		}



		return TaskStatus.Running;

	}

}
