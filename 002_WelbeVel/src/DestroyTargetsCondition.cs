/*
 * Counts kills of mission targets toward a goal and raises success when the goal is met. The goal
 * is either one total or a separate count for each destructible group. The constructor records
 * each group's already destroyed items and registers every item as a target enemy. Begin then
 * subscribes to enemy kills and succeeds at once if the recorded counts already meet the goal.
 * Convoy groups also report arrivals, and enough arrivals raise fail instead. Success drops both
 * the kill and arrival handlers; fail drops only the arrival handlers.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class DestroyTargetsCondition : ObjectiveCondition
{
	protected Transform[] targets;
	
	public uint destroyedTargets { get; protected set; }
	/// <summary>
	/// Indexed like destructibles and read only in separate mode, where each entry is compared with
	/// the same index of groupRequiredTargets.
	/// </summary>
	public uint[] groupDestroyedTargets { get; protected set; }

	public readonly uint     requiredTargets;
	public readonly uint[] groupRequiredTargets;

	public readonly MissionDestructibles[] destructibles;
	public readonly bool useSeperateRequiredTargets;

	private uint destinationReachedTargets;
	public uint DestinationReachedTargets { get { return destinationReachedTargets; } }

	/// <summary>
	/// In separate mode groupRequiredTargets needs at least as many entries as _destructibles.
	/// Convoy arrivals are subscribed here, before Begin, but TargetsReachedDestination ignores
	/// them until the condition is active.
	/// </summary>
	public DestroyTargetsCondition(MissionDestructibles[] _destructibles, uint _requiredTargets, bool _useSeperateRequiredTargets, uint[] _groupRequiredTargets) : base()
	{
		requiredTargets = _requiredTargets;
		groupRequiredTargets = _groupRequiredTargets;
		useSeperateRequiredTargets = _useSeperateRequiredTargets;
		destructibles = _destructibles;

		List<Transform> transformTargets = new List<Transform>();
		destroyedTargets = 0;

		groupDestroyedTargets = new uint[_destructibles.Length];

		for (int i = 0; i < _destructibles.Length; i++)
		{
			destroyedTargets += _destructibles[i].DestroyedItems;
			groupDestroyedTargets[i] = _destructibles[i].DestroyedItems;

			for (int j = 0; j < _destructibles[i].DestructibleItems.Length; j++)
			{
				transformTargets.Add(_destructibles[i].DestructibleItems[j]);
				EventManager.RegisterTargetEnemy(_destructibles[i].DestructibleItems[j]);
			}

			if(_destructibles[i] is ConvoyObjective)
			{
				(_destructibles[i] as ConvoyObjective).TargetsReachedDestinationChanged += TargetsReachedDestination;
			}
		}

		targets = transformTargets.ToArray();
	}

	public override void Begin()
	{
		EventManager.OnEnemyKilled += OnTargetKilled;
		base.Begin();

		// Example: required {2, 1} with destroyed {2, 0} leaves result false, so the condition
		// waits for one kill in the second group. Destroyed {2, 1} succeeds right here, without
		// any kill event.
		if (useSeperateRequiredTargets)
		{
			bool result = true;

			for (int i = 0; i < destructibles.Length; i++)
			{
				// One group below its requirement turns result false, and no later group can set
				// it back to true.
				result = groupDestroyedTargets[i] >= groupRequiredTargets[i] ? result : false;
			}

			if (result)
			{
				TargetsDestroyed();
			}
		}
		else
		{
			if (destroyedTargets >= requiredTargets)
			{
				TargetsDestroyed();
			}
		}

	}

	public override void Stop()
	{
		EventManager.OnEnemyKilled -= OnTargetKilled;
		base.Stop();
	}


	private void TargetsReachedDestination(Transform target)
	{
		// Ignores convoy arrivals of transforms that are not targets of this condition, and any
		// arrival while the condition does not run.
		if (!_active || targets.FirstOrDefault(x => x == target) == null)
		{
			return;
		}

		destinationReachedTargets++;

		// Uses the same requiredTargets as the kill goal: with 3 required, the third arrival of a
		// listed target fails the condition.
		if (destinationReachedTargets >= requiredTargets)
		{
			// Fails once: later arrivals are no longer heard.
			StopConvoyArrivals();
			if (GlobalConditionFail != null)
				GlobalConditionFail();
			if (ConditionFail != null)
				ConditionFail();
		}
	}

	

	private void OnTargetKilled(Transform targetTransform)
	{
		if (_active)
		{
			if (useSeperateRequiredTargets)
			{
				// Scans every group and every item, so a transform listed in two groups, or twice
				// in one group, counts once for each listing.
				int i, j;

				for (i = 0; i < destructibles.Length; i++)
				{
					for(j = 0; j < destructibles[i].DestructibleItems.Length; j++)
					{
						if (targetTransform == destructibles[i].DestructibleItems[j])
						{
							groupDestroyedTargets[i]++;
							ConditionChanged();
						}
					}
				}

				bool result = true;

				for (int k = 0; k < destructibles.Length; k++)
				{
					result = groupDestroyedTargets[k] >= groupRequiredTargets[k] ? result : false;
				}

				if (result)
				{
					TargetsDestroyed();
				}
			}
			else
			{
				for (int i = 0; i < targets.Length; i++)
				{
					if (targetTransform == targets[i])
					{
						destroyedTargets++;
						ConditionChanged();

						// Checked after each counted kill. Example: with 3 required and 2
						// destroyed at construction, the first listed kill after Begin succeeds.
						if (destroyedTargets >= requiredTargets)
						{
							TargetsDestroyed();
						}
					}
				}
			}
		}
	}

	private void TargetsDestroyed()
	{
		// Unsubscribes so later kills raise no further success events, and later arrivals no fail.
		EventManager.OnEnemyKilled -= OnTargetKilled;
		StopConvoyArrivals();

		if (GlobalConditionSuccess != null) GlobalConditionSuccess();
		if (ConditionSuccess != null) ConditionSuccess();

	}

	private void StopConvoyArrivals()
	{
		for (int i = 0; i < destructibles.Length; i++)
		{
			if (destructibles[i] is ConvoyObjective)
				(destructibles[i] as ConvoyObjective).TargetsReachedDestinationChanged -= TargetsReachedDestination;
		}
	}

	public override int GetConditionAmount()
	{
		// Separate mode reports one progress line per group, which matches the per-group entries
		// that GetSuffix returns.
		return useSeperateRequiredTargets ? destructibles.Length : 1;
	}

	public override List<string> GetPrefixes()
	{
		List<string> result = new List<string>();

		// Both modes take the prefix from the first group's description, so destructibles must not
		// be empty, and both return a single prefix.
		if (useSeperateRequiredTargets)
		{
			string prefix = string.Empty;

			if (destructibles[0].Description != string.Empty)
				prefix = destructibles[0].Description + " ";
			else
				prefix = "Destroy enemy tanks ";

			result.Add(prefix);
		}
		else
		{
			string prefix = string.Empty;

			if (destructibles[0].Description != string.Empty)
				prefix = destructibles[0].Description + " ";
			else
				prefix = "Destroy enemy tanks ";

			result.Add(prefix);
		}

		return result;
	}

	public override List<string> GetSuffix()
	{
		List<string> result = new List<string>();

		if (useSeperateRequiredTargets)
		{
			for (int i = 0; i < groupRequiredTargets.Length; i++)
			{
				// Progress is clamped to the requirement, so 5 kills of 3 required shows 3/3 in
				// green; below the requirement the text is orange.
				string color = groupDestroyedTargets[i] < groupRequiredTargets[i] ? "<color=orange>" : "<color=green>";
				result.Add(color + Mathf.Min(groupDestroyedTargets[i], groupRequiredTargets[i]) + "/" + groupRequiredTargets[i] + "</color>");
			}
		}
		else
		{
			string color = destroyedTargets < requiredTargets ? "<color=orange>" : "<color=green>";
			result.Add(color + Mathf.Min(destroyedTargets, requiredTargets) + "/" + requiredTargets + "</color>");
		}

		return result;
	}
}
