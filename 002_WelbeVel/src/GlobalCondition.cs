/*
 * Relays another condition's global success and fail events as this condition's own, for as long
 * as it runs.
 */
using UnityEngine;

public class GlobalCondition : ObjectiveCondition
{
	readonly ObjectiveCondition globalCondition;

	public GlobalCondition(ObjectiveCondition _globalCondition) : base()
	{
		globalCondition = _globalCondition;
	}

	public override void Begin()
	{
		// Adds the delegates that ConditionSuccess and ConditionFail hold at this moment, so their
		// listeners must be attached before Begin. Stop removes those same values.
		globalCondition.GlobalConditionSuccess += ConditionSuccess;
		globalCondition.GlobalConditionFail += ConditionFail;
		base.Begin();
	}

	public override void Stop()
	{
		globalCondition.GlobalConditionSuccess -= ConditionSuccess;
		globalCondition.GlobalConditionFail -= ConditionFail;
		base.Stop();
	}
}
