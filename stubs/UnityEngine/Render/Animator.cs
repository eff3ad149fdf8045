// Stand-in for UnityEngine (Unity engine core): Animator.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// An animator as state: its parameters by name and its speed. There is no state machine:
    /// triggers stay set until reset, and nothing is animated or played.
    /// </summary>
    public class Animator : Behaviour
    {
        readonly Dictionary<string, float> _floats = new Dictionary<string, float>();
        readonly Dictionary<string, bool> _triggers = new Dictionary<string, bool>();

        /// <summary>Playback speed multiplier.</summary>
        public float speed { get; set; } = 1f;

        /// <summary>Sets a float parameter.</summary>
        public void SetFloat(string name, float value)
        {
            _floats[name] = value;
        }

        /// <summary>A float parameter (0 when unset).</summary>
        public float GetFloat(string name)
        {
            float value;
            return _floats.TryGetValue(name, out value) ? value : 0f;
        }

        /// <summary>Sets a trigger; it stays set until ResetTrigger.</summary>
        public void SetTrigger(string name)
        {
            _triggers[name] = true;
        }

        /// <summary>Clears a trigger.</summary>
        public void ResetTrigger(string name)
        {
            _triggers[name] = false;
        }

        /// <summary>Plays a state on a layer; there are no states here, so nothing changes.</summary>
        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
        }

        /// <summary>Leaves recorder playback mode; there is no recorder here, so nothing changes.</summary>
        public void StopPlayback()
        {
        }
    }
}
