/*
 * Base lifecycle and event hub for mission conditions. Begin marks a condition active, Stop marks
 * it inactive and complete, and subclasses raise their own local and global success or fail
 * events. Progress changes go through a callback that carries the index set by
 * SetConditionUpdatedCallback.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class ObjectiveCondition
{
	protected bool _active;
	protected bool _complete;

	public bool Active
	{
		get { return _active; }
	}

	public bool Complete
	{
		get { return _complete; }
	}

	public System.Action ConditionFail;
	public System.Action ConditionSuccess;
    public System.Action GlobalConditionSuccess;
	public System.Action GlobalConditionFail;

	protected ObjectiveCondition()
	{ }

	public System.Action<int> OnConditionUpdated;

	private int conditionIndex;

	public virtual void Awake()
	{
		OnConditionUpdated = null;
	}

	public virtual void Begin()
	{
		_active = true;
	}

	public virtual void Stop()
	{
		_complete = true;
		_active = false;
	}

	
	/// <summary>
	/// The early return exits only this base method; an override that calls it still runs the rest
	/// of its own code.
	/// </summary>
	public virtual void UpdateCondition()
	{
		if (!_active)
			return;
	}

	public virtual void SetConditionUpdatedCallback(System.Action<int> cb, int index)
	{
		conditionIndex = index;
		OnConditionUpdated = cb;
	}

	/// <summary>
	/// Does nothing until SetConditionUpdatedCallback has been called, and also after Awake clears
	/// the callback.
	/// </summary>
	protected virtual void ConditionChanged()
	{
		if(OnConditionUpdated != null)
		{
			OnConditionUpdated(conditionIndex);
		}
	}

	public virtual int GetConditionAmount() { return 1; }
	public virtual List<string> GetPrefixes() { return new List<string>(); }
	public virtual List<string> GetSuffix() { return new List<string>(); }
}
