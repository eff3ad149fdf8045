/*
 * Plays a list of clips one after another on the attached AudioSource, restarting from the first
 * entry when scene loading reports done if PlayOnAwake is set, and fading to silence when a
 * mission fails or completes. Each non-looping entry starts a realtime coroutine that waits the
 * clip length, or EndFrame seconds when that is zero or more, then advances to the next entry.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class AudioSequencePlayer : MonoBehaviour
{
	[HideInInspector]
	public List<AudioData> PlayList;

	AudioSource source;
	int PlayIndex;
	Coroutine checkTime;
	public bool PlayOnAwake = true;

	void Awake ()
	{
		source = GetComponent<AudioSource>();
		if(PlayOnAwake)
			LoadInScenes.OnDoneHandler += OnStart;
		MissionEvents.OnMissionFail += FadeOut;
		MissionEvents.OnMissionComplete += FadeOut;
	}

	void FadeOut ()
	{
		source.DOFade(0,0.5f);
	}

	void OnStart()
	{
		Stop();
		Play();
	}

	public void Stop()
	{
		PlayIndex = 0;
		source.Stop();
        }

	void Play()
	{
		AudioData d = PlayList[PlayIndex];
		source.clip = d.Clip;
		// Only one timer may run, so a stale one cannot advance the list a second time.
		if(checkTime != null)
			StopCoroutine(checkTime);
		if(!d.Loop && d.EndFrame < 0)
			checkTime = StartCoroutine(CheckTime());
		else if(!d.Loop)
			checkTime = StartCoroutine(CheckTime(d.EndFrame));
		else
			source.loop = true;
		
		source.Play();
		// Restores full volume after an earlier FadeOut left the source at zero.
		source.volume = 1;

	}

	IEnumerator CheckTime()
	{
		source.loop = false;
		// Realtime waiting keeps the sequence moving even when time scale is zero.
		yield return new WaitForSecondsRealtime(source.clip.length);
		Next();
	}

	IEnumerator CheckTime(float seconds)
	{
		source.loop = false;
		yield return new WaitForSecondsRealtime(seconds);
		Next();
	}

	void Next ()
	{
		// Looping entries never reach Next, so the sequence stops advancing there; after the last
		// entry it ends.
		PlayIndex++;
		if(PlayIndex < PlayList.Count)
			Play();
	}

	void OnDisable()
	{
		MissionEvents.OnMissionFail -= FadeOut;
		MissionEvents.OnMissionComplete -= FadeOut;
		if(PlayOnAwake)
			LoadInScenes.OnDoneHandler -= OnStart;

	}
    
}
