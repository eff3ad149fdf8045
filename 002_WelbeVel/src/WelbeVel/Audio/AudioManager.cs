using UnityEngine;
using UnityEngine.Audio;

namespace WelbeVel.Audio
{
	/// <summary>
	/// Plays one-shot sounds and hands out the mixer group of each SoundType.
	/// </summary>
	public class AudioManager : Singleton<AudioManager>
	{
		/// <summary>
		/// One mixer group per SoundType, in the enum's order.
		/// </summary>
		public AudioMixerGroup[] MixerGroups = new AudioMixerGroup[0];

		private AudioSource[] _sources;

		protected override void Ini()
		{
			// A source per sound type, so a one-shot's pitch and group don't change the other kinds.
			_sources = new AudioSource[System.Enum.GetValues(typeof(SoundType)).Length];
			for(int i = 0; i < _sources.Length; i++)
			{
				_sources[i] = gameObject.AddComponent<AudioSource>();
				_sources[i].playOnAwake = false;
				_sources[i].outputAudioMixerGroup = GetAudioMixerGroup((SoundType)i);
			}
		}

		/// <summary>
		/// The mixer group for that kind of sound; null when none is set.
		/// </summary>
		public AudioMixerGroup GetAudioMixerGroup(SoundType type)
		{
			return (int)type < MixerGroups.Length ? MixerGroups[(int)type] : null;
		}

		/// <summary>
		/// Plays the clip once, over whatever else is playing.
		/// </summary>
		public void PlayOneShot(AudioClip clip, float volume, SoundType type, float pitch = 1f)
		{
			AudioSource source = _sources[(int)type];
			source.pitch = pitch;
			source.PlayOneShot(clip, volume);
		}
	}
}
