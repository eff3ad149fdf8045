/*
 * Fails when too many protected targets die and succeeds when enough of them reach a convoy
 * destination. The constructor counts alive targets as all listed items minus those already
 * destroyed, and subscribes to convoy arrivals. Begin subscribes to both ally and enemy kills and
 * fails at once if too few targets are alive. Each listed kill lowers the alive count, and a count
 * below requiredAliveTargets raises fail.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ProtectTargetsCondition : ObjectiveCondition
{
	protected Transform[] targets;

	public uint aliveTargets { get; protected set; }

	public readonly uint requiredAliveTargets;

	public readonly MissionDestructibles[] destructibles;

	private int groupAmount;

	private uint destinationReachedTargets;
	public uint DestinationReachedTargets { get { return destinationReachedTargets; } }

	public ProtectTargetsCondition(MissionDestructibles[] _destructibles, uint _requiredTargets) : base()
	{
		requiredAliveTargets = _requiredTargets;

		List<Transform> transformTargets = new List<Transform>();
		uint destroyedTargets = 0;
		for (int i = 0; i < _destructibles.Length; i++)
		{
			destroyedTargets += _destructibles[i].DestroyedItems;
			for (int j = 0; j < _destructibles[i].DestructibleItems.Length; j++)
			{
				transformTargets.Add(_destructibles[i].DestructibleItems[j]);
			}

			if(_destructibles[i] is ConvoyObjective)
			{
				var obj = _destructibles[i] as ConvoyObjective;
				obj.TargetsReachedDestinationChanged += TargetsReachedDestination;
			}
		}
		targets = transformTargets.ToArray();
		// Example: two groups of three items with one already destroyed gives 6 - 1 = 5 alive. The
		// uint subtraction needs destroyed items to be no more than listed ones.
		aliveTargets = (uint) targets.Length - destroyedTargets;
		destructibles = _destructibles;
		groupAmount = _destructibles.Length;
	}

	public override void Begin()
	{
		// Both kill streams feed one handler, and that handler counts only transforms listed in
		// targets.
		EventManager.OnAllyKilled += OnTargetKilled;
		EventManager.OnEnemyKilled += OnTargetKilled;

		base.Begin();

		// Example: with 5 alive and 6 required, the condition fails at Begin without waiting for
		// any kill.
		if (aliveTargets < requiredAliveTargets)
		{
			TargetsDestroyed();
		}
	}

	public override void Stop()
	{
		EventManager.OnAllyKilled -= OnTargetKilled;
		EventManager.OnEnemyKilled -= OnTargetKilled;
		base.Stop();
	}

	private void TargetsReachedDestination(Transform target)
	{
		// Arrivals count only while the condition runs.
		if (!_active || targets.FirstOrDefault(x => x == target) == null)
		{
			return;
		}

		destinationReachedTargets++;

		// Uses the same requiredAliveTargets as the kill check: with 4 required, the fourth listed
		// arrival succeeds.
		if (destinationReachedTargets >= requiredAliveTargets)
		{
			// Succeeds once: later arrivals are no longer heard.
			for (int i = 0; i < destructibles.Length; i++)
			{
				if (destructibles[i] is ConvoyObjective)
					(destructibles[i] as ConvoyObjective).TargetsReachedDestinationChanged -= TargetsReachedDestination;
			}
			if (GlobalConditionSuccess != null)
				GlobalConditionSuccess();
			if (ConditionSuccess != null)
				ConditionSuccess();
		}
	}



	private void OnTargetKilled(Transform targetTransform)
	{
		if (_active)
		{
			for(int i = 0; i < targets.Length; i++)
			{
				// Null entries are skipped, so a target whose object has been destroyed does not
				// throw during the scan.
				if(targets[i] != null && targets[i].transform == targetTransform)
				{
					aliveTargets--;
					ConditionChanged();

					// Example: with 5 alive and 4 required, the second listed death leaves 3 alive
					// and raises fail.
					if(aliveTargets < requiredAliveTargets)
					{
						TargetsDestroyed();
					}
				}
			}
		}
	}

	private void TargetsDestroyed()
	{
		EventManager.OnAllyKilled -= OnTargetKilled;

		if (GlobalConditionFail != null) GlobalConditionFail();
		if (ConditionFail != null) ConditionFail();
	}

	public override int GetConditionAmount()
	{
		return groupAmount;
	}

	public override List<string> GetPrefixes()
	{
		List<string> result = new List<string>();

		string prefix = string.Empty;

		// The prefix is chosen in order from the localised text for the first group's ID, then its
		// description, then a generic localised key. Only the first group is consulted.
		if (!string.IsNullOrEmpty(destructibles[0].LocalisedID))
		{
			prefix = I2.Loc.ScriptLocalization.Get(destructibles[0].LocalisedID) + " ";
		}

		if (!string.IsNullOrEmpty(destructibles[0].Description) && string.IsNullOrEmpty(prefix))
		{
			prefix = destructibles[0].Description + " ";
		}

		if(string.IsNullOrEmpty(prefix))
		{
			prefix = I2.Loc.ScriptLocalization.Get("Objectives/Protect Targets Objective");
		}

		result.Add(prefix);

		return result;
	}

	public override List<string> GetSuffix()
	{
		List<string> result = new List<string>();

		string color = aliveTargets < requiredAliveTargets ? "<color=orange>" : "<color=green>";
		// Shows survivors clamped to the requirement: 5 alive of 4 required reads 4/4 in green,
		// and 3 alive reads 3/4 in orange.
		result.Add(color + Mathf.Min(aliveTargets, requiredAliveTargets) + "/" + requiredAliveTargets + "</color>");

		return result;
	}
}
