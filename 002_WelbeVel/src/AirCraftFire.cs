/*
 * Behavior Designer action that hands Target to the IFireLoad on this GameObject; it fails if
 * there is none. Success only means Use was called.
 */
using UnityEngine;

using BehaviorDesigner.Runtime;

using BehaviorDesigner.Runtime.Tasks;



[TaskCategory( "WarShip/AirCraft/Weaponry" )]

public class AirCraftFire: Action

{

	public SharedTransform Target;



	private IFireLoad fireLoad;



	public override void OnAwake()

	{

		fireLoad = gameObject.GetComponent<IFireLoad>();

	}



	public override TaskStatus OnUpdate()

	{

		if(fireLoad != null)

		{

			fireLoad.Use( Target.Value );

			return TaskStatus.Success;

		}

		return TaskStatus.Failure;

	}

}
