/*
 * Action that starts the aircraft's nose-up tween and succeeds at once; from then on the
 * controller stops steering toward its heading.
 */
using BehaviorDesigner.Runtime.Tasks;

using UnityEngine;



[TaskCategory( "WarShip/AirCraft/Movement" )]

public class TurnUp: Action

{

	AirCraftController craft;



	public override void OnAwake()

	{

		craft = gameObject.GetComponent<AirCraftController>();

	}



	public override TaskStatus OnUpdate()

	{

		craft.HeadUp();

		return TaskStatus.Success;

	}

}
