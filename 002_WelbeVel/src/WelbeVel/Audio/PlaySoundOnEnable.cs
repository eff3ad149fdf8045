using System.Collections;
using UnityEngine;

namespace WelbeVel.Audio
{
	/// <summary>
	/// Plays the AudioSource on this object each time it is enabled and calls OnComplete when it has finished.
	/// </summary>
	[RequireComponent(typeof(AudioSource))]
	public class PlaySoundOnEnable : MonoBehaviour
	{
		protected virtual void OnEnable()
		{
			AudioSource source = GetComponent<AudioSource>();
			source.Play();
			StartCoroutine(WaitForEnd(source));
		}

		private IEnumerator WaitForEnd(AudioSource source)
		{
			yield return new WaitWhile(() => source.isPlaying);
			OnComplete();
		}

		/// <summary>
		/// Runs once the sound has finished.
		/// </summary>
		protected virtual void OnComplete()
		{
		}
	}
}
