/*
 * Passes renderer visibility changes to an inspector event: true when the object becomes visible
 * to any camera, false when it becomes invisible to all.
 */
using UnityEngine;
using UnityEngine.Events;

public class VisibleEvents : MonoBehaviour
{

	public VisibleEvent OnVisible;

    void OnBecameVisible()
	{
		if(OnVisible != null)
			OnVisible.Invoke(true);
	}

	void OnBecameInvisible()
	{
		if(OnVisible != null)
			OnVisible.Invoke(false);
	}

	
}

[System.Serializable]
public class VisibleEvent : UnityEvent<bool>
{ }
