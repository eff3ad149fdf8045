using UnityEngine;

using BehaviorDesigner.Runtime;

using BehaviorDesigner.Runtime.Tasks;



/// <summary>
/// Fires the attached fire load at Target; fails when the object has no IFireLoad.
/// </summary>
[TaskCategory( "WarShip/AirCraft/Weaponry" )]

public class AirCraftFire: Action

{

	public SharedTransform Target;



	private IFireLoad fl;



	public override void OnAwake()

	{

		fl = gameObject.GetComponent<IFireLoad>();

	}



	public override TaskStatus OnUpdate()

	{

		if(fl != null)

		{

			// Succeeds whenever a fire load exists, even if it is busy firing or reloading and
			// ignores the call.
			fl.Use( Target.Value );

			return TaskStatus.Success;

		}

		return TaskStatus.Failure;

	}

}
