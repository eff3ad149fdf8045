/*
 * Condition that succeeds while the IFireLoad on this GameObject reports a volley in progress, and
 * fails otherwise.
 */
using UnityEngine;

using BehaviorDesigner.Runtime.Tasks;



[TaskCategory( "WarShip/AirCraft/Weaponry" )]

public class IsFiring: Conditional

{



	private IFireLoad fl;



	public override void OnAwake()

	{

		fl = gameObject.GetComponent<IFireLoad>();

	}



	public override TaskStatus OnUpdate()

	{

		return fl.IsFiring ? TaskStatus.Success : TaskStatus.Failure;

	}

}
