// Stand-in for UnityEngine (Unity engine core): AudioSource, AudioClip, AudioRolloffMode, AudioType.
using System.Collections.Generic;
using UnityEngine.Audio;

namespace UnityEngine
{
    /// <summary>Audio file types.</summary>
    public enum AudioType
    {
        UNKNOWN = 0,
        ACC = 1,
        AIFF = 2,
        IT = 10,
        MOD = 12,
        MPEG = 13,
        OGGVORBIS = 14,
        S3M = 17,
        WAV = 20,
        XM = 21,
        XMA = 22,
        VAG = 23,
        AUDIOQUEUE = 24
    }

    /// <summary>How a 3D sound fades with distance.</summary>
    public enum AudioRolloffMode
    {
        Logarithmic = 0,
        Linear = 1,
        Custom = 2
    }

    /// <summary>A sound as data: its name and length (no samples are kept).</summary>
    public class AudioClip : Object
    {
        AudioClip()
        {
        }

        /// <summary>Length in samples.</summary>
        public int samples { get; private set; }

        /// <summary>Number of channels.</summary>
        public int channels { get; private set; }

        /// <summary>Samples a second.</summary>
        public int frequency { get; private set; }

        /// <summary>Length in seconds.</summary>
        public float length { get { return frequency == 0 ? 0f : (float)samples / frequency; } }

        /// <summary>A silent clip of that many samples.</summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            AudioClip clip = new AudioClip();
            clip.name = name;
            clip.samples = lengthSamples;
            clip.channels = channels;
            clip.frequency = frequency;
            return clip;
        }
    }

    /// <summary>
    /// An audio source as state: what it plays, its settings, and whether it is playing, which ends once the
    /// clip's length (over the pitch) has passed in unscaled time unless it loops. Nothing is heard.
    /// </summary>
    public class AudioSource : Behaviour
    {
        float _playStart;
        bool _playing;
        float _volume = 1f;
        readonly List<float> _oneShotEnds = new List<float>();

        /// <summary>The clip that Play plays.</summary>
        public AudioClip clip { get; set; }

        /// <summary>Volume, kept within 0 to 1.</summary>
        public float volume
        {
            get { return _volume; }
            set { _volume = Mathf.Clamp01(value); }
        }

        /// <summary>Pitch; the clip lasts its length over the pitch.</summary>
        public float pitch { get; set; } = 1f;

        /// <summary>Whether Play repeats the clip until Stop.</summary>
        public bool loop { get; set; }

        /// <summary>Whether the source plays when enabled (kept as a setting only).</summary>
        public bool playOnAwake { get; set; } = true;

        /// <summary>2D (0) to 3D (1).</summary>
        public float spatialBlend { get; set; }

        /// <summary>Doppler scale.</summary>
        public float dopplerLevel { get; set; } = 1f;

        /// <summary>How the sound fades with distance.</summary>
        public AudioRolloffMode rolloffMode { get; set; } = AudioRolloffMode.Logarithmic;

        /// <summary>Distance beyond which the sound fades no more.</summary>
        public float maxDistance { get; set; } = 500f;

        /// <summary>The mixer group the sound goes to.</summary>
        public AudioMixerGroup outputAudioMixerGroup { get; set; }

        /// <summary>Whether the clip or a one-shot is still sounding.</summary>
        public bool isPlaying
        {
            get
            {
                float now = Time.unscaledTime;
                if (_playing && clip != null && (loop || now - _playStart < Duration(clip)))
                {
                    return true;
                }
                _oneShotEnds.RemoveAll(end => end <= now);
                return _oneShotEnds.Count > 0;
            }
        }

        /// <summary>Starts the clip from the beginning (not when the source is disabled or inactive).</summary>
        public void Play()
        {
            if (!CanPlay())
            {
                return;
            }
            _playing = true;
            _playStart = Time.unscaledTime;
        }

        /// <summary>Stops the clip and every one-shot.</summary>
        public void Stop()
        {
            _playing = false;
            _oneShotEnds.Clear();
        }

        /// <summary>Plays a clip once over whatever is playing.</summary>
        public void PlayOneShot(AudioClip clip)
        {
            PlayOneShot(clip, 1f);
        }

        /// <summary>Plays a clip once over whatever is playing, at a volume scale.</summary>
        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip == null || !CanPlay())
            {
                return;
            }
            _oneShotEnds.Add(Time.unscaledTime + Duration(clip));
        }

        bool CanPlay()
        {
            return enabled && gameObject.activeInHierarchy;
        }

        float Duration(AudioClip played)
        {
            float rate = System.Math.Abs(pitch);
            return rate == 0f ? float.PositiveInfinity : played.length / rate;
        }
    }
}
