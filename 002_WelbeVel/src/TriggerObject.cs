using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A trigger sphere on a layer of its own that reports what enters it and knows whether anything is
/// inside.
/// </summary>
[RequireComponent(typeof(SphereCollider))]
public class TriggerObject : MonoBehaviour
{
	/// <summary>
	/// Raised on each entry.
	/// </summary>
	public event Action OnTriggerEnterEvent;

	/// <summary>
	/// Raised on each entry with the transform of the collider that entered.
	/// </summary>
	public event Action<Transform> OnTransformEnterEvent;

	protected SphereCollider trigger;
	protected List<Collider> inside = new List<Collider>();

	/// <summary>
	/// True when nothing is inside; colliders destroyed inside send no exit, so they are dropped here.
	/// </summary>
	public bool IsEmpty
	{
		get
		{
			inside.RemoveAll(c => c == null);
			return inside.Count == 0;
		}
	}

	protected virtual void Awake()
	{
		trigger = GetComponent<SphereCollider>();
		trigger.isTrigger = true;
	}

	public void SetRadius(float radius)
	{
		trigger.radius = radius;
	}

	public void SetLayer(int layer)
	{
		gameObject.layer = layer;
	}

	void OnTriggerEnter(Collider other)
	{
		inside.Add(other);

		if (OnTriggerEnterEvent != null)
			OnTriggerEnterEvent();
		if (OnTransformEnterEvent != null)
			OnTransformEnterEvent(other.transform);
	}

	void OnTriggerExit(Collider other)
	{
		inside.Remove(other);
	}
}
