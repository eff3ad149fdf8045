/// <summary>
/// What a mission objective's condition asks for; ObjectiveConditionData is read by this type.
/// </summary>
public enum ConditionType
{
	DestroyTargets,
	ReachDestination,
	ProtectTargets,
	TimeLimit,
	EnableGameObjects,
	SubscribeToGlobal
}
