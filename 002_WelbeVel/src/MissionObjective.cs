/*
 * Turns the serialized ObjectiveConditionData list into live ObjectiveCondition objects when Begin
 * runs, then ticks them each frame through UpdateObjective. The first condition to report success
 * or failure decides the whole objective. That one report unhooks and stops every condition, then
 * calls ObjectiveSuccess or ObjectiveFail. Before Begin, UpdateObjective does nothing because
 * active is false. Conditions of the SubscribeToGlobal type wrap a condition shared through the
 * GlobalMissionObjective.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

[System.Serializable]
public class MissionObjective 
{
	public string ObjectiveDescription;
	[SerializeField]public	List<ObjectiveConditionData> ObjectiveConditionData;
    public Action ObjectiveSuccess;
    public Action ObjectiveFail;
    protected bool active = false;

    /// <summary>
    /// Holds one entry per ObjectiveConditionData entry, at the same index. A slot stays null when
    /// its ConditionType matches no case in Begin.
    /// </summary>
    public	ObjectiveCondition[] objectiveConditions { get; protected set; }

	/// <summary>
	/// Counts the conditions that are complete; null slots and unfinished conditions are not
	/// counted. Throws if Begin has not run yet.
	/// </summary>
	public int ObjectiveConditionCompleteCount()
	{
		int count = 0;
		foreach(ObjectiveCondition condition in objectiveConditions)
		{
			if (condition != null && condition.Complete)
				count++;
		}

		return count;
	}

	/// <summary>
	/// Only DestroyTargets is scaled by difficulty. At Difficulty 2, diffMult is 1.5, so
	/// RequiredTargets 3 becomes (uint)4.5 = 4, because the cast truncates.
	/// </summary>
	public void Begin(ref GlobalMissionObjective globalObjective)
	{
		objectiveConditions = new ObjectiveCondition[ObjectiveConditionData.Count];
		float diffMult = 1f;

		// If there is no LoadInScenes instance, or Difficulty is 0 or less, the multiplier stays
		// at 1.
		if (WelbeVel.Singleton<LoadInScenes>.Instance != null &&
			WelbeVel.Singleton<LoadInScenes>.Instance.Difficulty > 0)
		{
			diffMult += 0.25f * WelbeVel.Singleton<LoadInScenes>.Instance.Difficulty;
		}

		for(int i = 0; i < ObjectiveConditionData.Count; i ++)
		{
			bool globalAlreadyComplete = false;

			switch (ObjectiveConditionData [i].ConditionType)
			{
			case ConditionType.DestroyTargets:
				objectiveConditions [i] = new DestroyTargetsCondition (ObjectiveConditionData [i].Destructibles, 
					(uint)(ObjectiveConditionData [i].RequiredTargets * diffMult),
					ObjectiveConditionData [i].UseSeperateRequiredTargets,
					ObjectiveConditionData [i].GroupRequiredTargets);
				break;
			
			case ConditionType.ReachDestination:
				objectiveConditions [i] = new ReachDestinationCondition (ObjectiveConditionData [i].Destination);
				break;
			case ConditionType.ProtectTargets:
				objectiveConditions [i] = new ProtectTargetsCondition (ObjectiveConditionData [i].Destructibles, 
					ObjectiveConditionData [i].RequiredTargets);
				break;
			case ConditionType.TimeLimit:
				objectiveConditions [i] = new TimeLimitCondition (ObjectiveConditionData [i].TimeLimit,
					ObjectiveConditionData [i].SuccessOnZero);
				break;

			case ConditionType.EnableGameObjects:
				objectiveConditions [i] = new EnableGameObjectsCondition (ObjectiveConditionData [i].EnableGameObjects,ObjectiveConditionData [i].ObjectiveDescriptionKey);
				break;

			case ConditionType.SubscribeToGlobal:

				// A negative GlobalIndex means no global condition was chosen, and Begin throws.
				int index = ObjectiveConditionData [i].GlobalIndex;

				if (index >= 0)
				{
					// This is read before the wrapper subscribes, so a global condition that is
					// already complete can be reported to this objective right away further down.
					globalAlreadyComplete = globalObjective.objectiveConditions [index].Complete;

					// The shared condition is started only once. Later objectives that point at
					// the same index reuse the running one.
					if (!globalObjective.objectiveConditions [index].Active)
					{
						globalObjective.objectiveConditions [index].Begin ();
					}

					objectiveConditions [i] = new GlobalCondition (globalObjective.objectiveConditions [index]);
				}
				else
				{
					throw new Exception ("No Global Objective Condition selected!");
				}
				break;
			}

			if (objectiveConditions [i] != null)
			{
				objectiveConditions [i].ConditionSuccess += OnConditionSuccess;
				objectiveConditions [i].ConditionFail += OnConditionFail;

				// Handlers are attached before Begin, so a success or failure raised inside Begin
				// still reaches this objective.
				objectiveConditions [i].Begin ();
				
				// Set only when at least one condition was built. With an empty list,
				// UpdateObjective keeps doing nothing.
				active = true;

				if (globalAlreadyComplete)
				{
					// This invokes the delegate directly. It runs OnConditionSuccess at once,
					// which stops every condition built so far and reports ObjectiveSuccess.
					objectiveConditions [i].ConditionSuccess ();
				}
			}
		}

		// Raised after the loop, even when a condition has already completed during it.
		MissionEvents.NewObjectiveBegin();
	}

	public void UpdateObjective()
	{
		if (active)
		{
			for (int i = 0; i < objectiveConditions.Length; i++)
			{
				if (objectiveConditions [i] != null)
				{
					objectiveConditions [i].UpdateCondition ();
				}
			}
		}
	}

	protected void OnConditionSuccess()
	{
		// Both handlers are removed from every condition before ObjectiveSuccess runs, so another
		// condition finishing later cannot report this objective again. The loop uses the list's
		// Count, which matches the array built in Begin as long as the list is unchanged.
		for(int i = 0; i < ObjectiveConditionData.Count; i ++)
		{
			if (objectiveConditions [i] != null)
			{
				objectiveConditions [i].ConditionSuccess -= OnConditionSuccess;
				objectiveConditions [i].ConditionFail -= OnConditionFail;
                objectiveConditions [i].Stop();
			}
		}

        if (ObjectiveSuccess != null)
            ObjectiveSuccess();
	}

	/// <summary>
	/// Mirrors OnConditionSuccess: it unhooks and stops all conditions, then reports ObjectiveFail
	/// once.
	/// </summary>
	protected void OnConditionFail()
	{
		for(int i = 0; i < ObjectiveConditionData.Count; i ++)
		{
			if (objectiveConditions [i] != null)
			{
				objectiveConditions [i].ConditionSuccess -= OnConditionSuccess;
				objectiveConditions [i].ConditionFail -= OnConditionFail;
                objectiveConditions [i].Stop();
            }
		}
    
        if (ObjectiveFail != null)
            ObjectiveFail();
	}
}
