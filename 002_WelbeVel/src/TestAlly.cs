using UnityEngine;

/// <summary>
/// Test helper: set killMe in the inspector to report this object as a killed ally once and hide
/// it.
/// </summary>
public class TestAlly : MonoBehaviour 
{
	public bool killMe = false;

	// Update is called once per frame
	void Update ()
	{
	
		if( killMe )
		{
			EventManager.AllyKilled( transform );
			killMe = false;

            gameObject.SetActive(false);
		}
	}
}
