/*
 * Builds the runtime condition objects from serialized condition data, one per entry and in the
 * same order, then marks the objective active. Each entry's ConditionType chooses the condition
 * class and which data fields are passed to its constructor. The conditions are only constructed
 * here; this method does not call Begin on them.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class GlobalMissionObjective : MissionObjective
{
	public GlobalMissionObjective(List<ObjectiveConditionData> _globalConditions)
	{
		ObjectiveConditionData = _globalConditions;
	}

	public void Begin()
	{
		objectiveConditions = new ObjectiveCondition[ObjectiveConditionData.Count];

		for (int i = 0; i < ObjectiveConditionData.Count; i++)
		{
			switch (ObjectiveConditionData[i].ConditionType)
			{
				case ConditionType.DestroyTargets:
					objectiveConditions[i] = new DestroyTargetsCondition(ObjectiveConditionData[i].Destructibles, ObjectiveConditionData[i].RequiredTargets, ObjectiveConditionData[i].UseSeperateRequiredTargets, ObjectiveConditionData[i].GroupRequiredTargets);
					break;
				case ConditionType.ReachDestination:
					objectiveConditions[i] = new ReachDestinationCondition(ObjectiveConditionData[i].Destination);
					break;
				case ConditionType.ProtectTargets:
					objectiveConditions[i] = new ProtectTargetsCondition(ObjectiveConditionData[i].Destructibles, ObjectiveConditionData[i].RequiredTargets);
					break;
				case ConditionType.TimeLimit:
					objectiveConditions[i] = new TimeLimitCondition(ObjectiveConditionData[i].TimeLimit, ObjectiveConditionData[i].SuccessOnZero);
					break;
                case ConditionType.EnableGameObjects:
                    objectiveConditions[i] = new EnableGameObjectsCondition(ObjectiveConditionData[i].EnableGameObjects, ObjectiveConditionData[i].ObjectiveDescriptionKey);
                    break;
				// An unknown type leaves its slot null, so any code that walks objectiveConditions
				// must allow null entries.
				default:
					break;
			}
		}
		active = true;
	}
}
