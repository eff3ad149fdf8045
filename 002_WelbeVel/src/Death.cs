using UnityEngine;

/// <summary>
/// How a unit goes when the Health on its root dies: DoDeath plays it, and Complete ends it.
/// </summary>
public class Death : MonoBehaviour
{
	private Health health;

	private void OnEnable()
	{
		health = transform.root.GetComponent<Health>();
		if (health != null)
		{
			health.OnDeath += DoDeath;
		}
	}

	private void OnDisable()
	{
		if (health != null)
		{
			health.OnDeath -= DoDeath;
		}
	}

	protected virtual void DoDeath()
	{
	}

	/// <summary>
	/// The death has played out; this component stops.
	/// </summary>
	protected void Complete()
	{
		enabled = false;
	}
}
