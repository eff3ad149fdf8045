/*
 * Relays a behaviour-tree ShipAttack call to OnShipAttack subscribers as the target's transform,
 * and does nothing without subscribers.
 */
using UnityEngine;



public class BehaviorEventListener: MonoBehaviour

{

	public EventManager.GenericDelegate<Transform> OnShipAttack;



	public void ShipAttack( GameObject target )

	{

		if(OnShipAttack != null)

		{

			OnShipAttack( target.transform );

		}

	}

}
