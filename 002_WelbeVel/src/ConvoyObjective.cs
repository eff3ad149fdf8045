/*
 * Watches a child trigger and reports each transform that enters it, once per transform, through
 * TargetsReachedDestinationChanged. The destroy and protect conditions use this to count convoy
 * arrivals.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ConvoyObjective : MissionDestructibles
{
	List<Transform> completedTargets = new List<Transform>();

	TriggerObject waypoint;

	public Action<Transform> TargetsReachedDestinationChanged;

	protected override void OnEnable()
	{
		base.OnEnable();
		waypoint = GetComponentInChildren<TriggerObject>();

		if(waypoint != null)
			waypoint.OnTransformEnterEvent += TriggerEnterEvent;
	}

	


	private void TriggerEnterEvent(Transform item)
	{
		// A transform that enters again is ignored, so one vehicle can never count twice as an
		// arrival.
		if (completedTargets.Contains(item))
			return;
		completedTargets.Add(item);

		if(TargetsReachedDestinationChanged != null)
		{
			TargetsReachedDestinationChanged(item);
		}			
	}

}
