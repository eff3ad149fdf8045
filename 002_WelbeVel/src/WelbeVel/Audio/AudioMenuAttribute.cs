/*
 * A property attribute that stores a UnityEngine.AudioType, set once by its constructor.
 */
using UnityEngine;

namespace WelbeVel.Audio {


    public class AudioMenuAttribute : PropertyAttribute 
	{
		public readonly UnityEngine.AudioType Soundtype;

		public AudioMenuAttribute(UnityEngine.AudioType soundtype)
		{
			Soundtype = soundtype;
		}
    }
}
