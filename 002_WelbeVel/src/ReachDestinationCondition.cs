/*
 * Succeeds when something enters a trigger that Begin adds to the destination, and keeps that
 * destination registered with EventManager while it is pending. The trigger uses the
 * PlayerTriggers layer and a radius of 25.
 */
using System.Collections.Generic;
using UnityEngine;

public class ReachDestinationCondition : ObjectiveCondition
{
    public Transform targetDestination;
    private TriggerObject triggerObject;
    private float triggerRadius = 25f;

    public ReachDestinationCondition(Transform _targetDestination) : base()
    {
        targetDestination = _targetDestination;
    }

    public override void Begin()
    {
        // A new TriggerObject component is added on every Begin, and Stop does not remove it.
        // targetDestination must be set before Begin.
        triggerObject = targetDestination.gameObject.AddComponent<TriggerObject>();
        triggerObject.SetLayer(LayerMask.NameToLayer("PlayerTriggers"));
        triggerObject.SetRadius(triggerRadius);
        triggerObject.OnTriggerEnterEvent += DestinationReached;
        
        EventManager.RegisterDestination(targetDestination);

        base.Begin();
    }

    public override void Stop()
    {
        // Stop must follow Begin, because triggerObject is only set there. Removing a handler that
        // DestinationReached has already dropped does nothing, so Stop works both before and after
        // arrival.
        triggerObject.OnTriggerEnterEvent -= DestinationReached;
        EventManager.UnregisterDestination(targetDestination);

        base.Stop();
    }

    private void DestinationReached()
    {
        triggerObject.OnTriggerEnterEvent -= DestinationReached;            // Makes sure to only call once
		if(GlobalConditionSuccess != null) GlobalConditionSuccess();
		if(ConditionSuccess != null) ConditionSuccess();
        EventManager.UnregisterDestination(targetDestination);
    }

    public override List<string> GetPrefixes()
    {
        List<string> result = new List<string>();

		result.Add(I2.Loc.ScriptLocalization.Get("Objectives/Reach Destination Objective"));

        return result;
    }

    public override List<string> GetSuffix()
    {
        List<string> result = new List<string>();

        result.Add(string.Empty);

        return result;
    }
}
