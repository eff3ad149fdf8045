/*
 * Base component that finds the sibling BehaviorTree and writes RootGameObject into the tree's
 * shared variable "Self".
 */
using BehaviorDesigner.Runtime;

using BehaviorDesigner.Runtime.Tasks;

using UnityEngine;



public class BehaviorHelper: MonoBehaviour

{

	protected BehaviorTree _BehaviorTree;

	public GameObject RootGameObject;



	protected virtual void Awake()

	{

		_BehaviorTree = GetComponent<BehaviorTree>();



		// With no RootGameObject assigned, Self points at this component's own GameObject.
		if(RootGameObject == null)

		{

			RootGameObject = gameObject;

		}



		SharedGameObject self = new SharedGameObject();

		self.Value = RootGameObject;

		// Awake of a subclass must call this base, or _BehaviorTree stays null.
		_BehaviorTree.SetVariable( "Self", self );

	}



	protected virtual void RegisterPlayer( Transform trans )

	{

		SharedGameObject self = new SharedGameObject();

		self.Value = RootGameObject;

		_BehaviorTree.SetVariable( "Self", self );

	}

}
