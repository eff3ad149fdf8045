/*
 * Behavior Designer tree reference for a wanderer enemy. It holds shared variables for target,
 * speeds, agent list, move and stop distances, and tag options.
 */
namespace BehaviorDesigner.Runtime.Tasks

{

	[TaskDescription( "Behavior Tree Reference for enemy wanderer." )]

	[HelpURL( "http://www.opsive.com/assets/BehaviorDesigner/documentation.php?id=53" )]

	[TaskIcon( "BehaviorTreeReferenceIcon.png" )]

	public class BehaviorTreeWanderer: BehaviorReference

	{

		/// <summary>
		/// Unlike the other fields, this is a plain int rather than a shared variable.
		/// </summary>
		[Tooltip( "set how fast the enemy reacts. 0 easy, 1 medium , 2 hard" )]

		public int Difficulty;

		public SharedGameObject Target;

		public SharedFloat Speed;

		public SharedFloat rotationSpeed;

		public SharedGameObjectList setAgents;

		public SharedFloat moveDistance;

		public SharedFloat stopDistance;

		public SharedString targetTag;

		public SharedBool useTag;

		public SharedBool useTagAndTarget;

	}

}
