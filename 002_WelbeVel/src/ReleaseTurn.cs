/*
 * Action that tells the aircraft to fly straight and succeeds at once; the heading stops turning
 * from the next FixedUpdate.
 */
using UnityEngine;

using BehaviorDesigner.Runtime.Tasks;



[TaskCategory( "WarShip/AirCraft/Movement" )]

public class ReleaseTurn: Action

{



	AirCraftController craft;



	public override void OnAwake()

	{

		craft = gameObject.GetComponent<AirCraftController>();

	}



	public override TaskStatus OnUpdate()

	{

		craft.HeadForward();

		return TaskStatus.Success;

	}

}
