/*
 * Behavior Designer tree reference that exposes shared variables for a tank's tree: targets,
 * waypoint, sight flag, speeds and move radius.
 */
namespace BehaviorDesigner.Runtime.Tasks

{

	[TaskDescription( "Behavior Tree Reference for enemy wanderer." )]

	[HelpURL( "http://www.opsive.com/assets/BehaviorDesigner/documentation.php?id=53" )]

	[TaskIcon( "BehaviorTreeReferenceIcon.png" )]

	public class BehaviorTreeTank: BehaviorReference

	{

		public SharedGameObject Target;

		public SharedGameObject AttackTarget;

		public SharedGameObject Player;

		public SharedGameObjectList Targets;

		public SharedGameObject WayPoint;

		public SharedBool TargetInSight;

		public SharedFloat Speed;

		public SharedFloat rotationSpeed;

		public SharedInt MoveRadius;



		/// <summary>
		/// Left empty, so the base awake setup does not run here.
		/// </summary>
		public override void OnAwake()

		{

		}



		public override void OnStart()

		{

			// The base awake setup is deferred to task start and runs just before the base start.
			base.OnAwake();

			base.OnStart();

		}

	}

}
