// Stand-in for UnityEngine.Audio (Unity engine audio mixer): AudioMixer, AudioMixerGroup.
using System.Collections.Generic;

namespace UnityEngine.Audio
{
    /// <summary>A mixer as state: its exposed parameters by name and its groups.</summary>
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> _parameters = new Dictionary<string, float>();
        internal readonly List<AudioMixerGroup> groups = new List<AudioMixerGroup>();

        /// <summary>The group this mixer's output goes to.</summary>
        public AudioMixerGroup outputAudioMixerGroup { get; set; }

        /// <summary>Sets an exposed parameter.</summary>
        public bool SetFloat(string name, float value)
        {
            _parameters[name] = value;
            return true;
        }

        /// <summary>Reads an exposed parameter; false when it was never set.</summary>
        public bool GetFloat(string name, out float value)
        {
            return _parameters.TryGetValue(name, out value);
        }

    }

    /// <summary>A group of a mixer (stand-in: made with its mixer, name and parent group).</summary>
    public class AudioMixerGroup : Object
    {
        readonly AudioMixerGroup _parent;

        /// <summary>A group of that mixer, under a parent group or at the top.</summary>
        public AudioMixerGroup(AudioMixer mixer, string name, AudioMixerGroup parent = null)
        {
            audioMixer = mixer;
            this.name = name;
            _parent = parent;
            mixer.groups.Add(this);
        }

        /// <summary>The mixer the group belongs to.</summary>
        public AudioMixer audioMixer { get; private set; }

        internal string Path()
        {
            return _parent == null ? name : _parent.Path() + "/" + name;
        }
    }
}
