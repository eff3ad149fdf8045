using UnityEngine;

/// <summary>
/// Test helper: set killMe in the inspector to report this object as a killed enemy once and hide
/// it.
/// </summary>
public class TestEnemy : MonoBehaviour 
{
	public bool killMe = false;

	// Update is called once per frame
	void Update ()
	{
	
		if( killMe )
		{
			EventManager.EnemyKilled( transform );
			killMe = false;

            gameObject.SetActive(false);
		}
	}
}
