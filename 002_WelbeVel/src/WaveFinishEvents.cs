using UnityEngine;

/// <summary>
/// Endless mode's counterpart of MissionFinishEvents: shows the wave's animation objects when a
/// wave is cleared or failed, and reports the end of the animation so that the wave's menu opens.
/// </summary>
public class WaveFinishEvents : MonoBehaviour {
	public GameObject[] enableOnWaveClear;
	public GameObject[] enableOnWaveFail;

	void OnEnable ()
	{
		EventManager.OnWaveClear += EventManager_OnWaveClear;
		EventManager.OnWaveFailed += EventManager_OnWaveFailed;
	}

	void OnDisable ()
	{
		EventManager.OnWaveClear -= EventManager_OnWaveClear;
		EventManager.OnWaveFailed -= EventManager_OnWaveFailed;
	}

	/// <summary>
	/// Called when the wave-clear animation ends.
	/// </summary>
	public void WaveClearAnimationFinished ()
	{
		EventManager.WaveClearAnimationFinished ();
	}

	/// <summary>
	/// Called when the wave-fail animation ends.
	/// </summary>
	public void WaveFailAnimationFinished ()
	{
		EventManager.WaveFailAnimationFinished ();
	}

	void EventManager_OnWaveClear (int wave)
	{
		for (int i = 0; i < enableOnWaveClear.Length; i++)
		{
			enableOnWaveClear[i].SetActive (true);
		}
	}

	void EventManager_OnWaveFailed (int wave)
	{
		for (int i = 0; i < enableOnWaveFail.Length; i++)
		{
			enableOnWaveFail[i].SetActive (true);
		}
	}
}
