// Stand-in for UnityEngine (Unity engine core): Animator, AnimatorStateInfo.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>The state an Animator layer was last told to play.</summary>
    public struct AnimatorStateInfo
    {
        readonly string _name;

        internal AnimatorStateInfo(string name, float normalizedTime)
        {
            _name = name;
            this.normalizedTime = normalizedTime;
        }

        /// <summary>Where in the state playback started, as a fraction of its length.</summary>
        public float normalizedTime { get; }

        /// <summary>Whether this is the state of that name.</summary>
        public bool IsName(string name)
        {
            return _name != null && _name == name;
        }
    }

    /// <summary>
    /// An animator as state: its parameters by name, its speed and the state each layer was told to play.
    /// There is no state machine: triggers stay set until reset, and nothing is animated.
    /// </summary>
    public class Animator : Behaviour
    {
        readonly Dictionary<string, float> _floats = new Dictionary<string, float>();
        readonly Dictionary<string, int> _ints = new Dictionary<string, int>();
        readonly Dictionary<string, bool> _bools = new Dictionary<string, bool>();
        readonly Dictionary<int, AnimatorStateInfo> _states = new Dictionary<int, AnimatorStateInfo>();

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

        /// <summary>Sets an integer parameter.</summary>
        public void SetInteger(string name, int value)
        {
            _ints[name] = value;
        }

        /// <summary>An integer parameter (0 when unset).</summary>
        public int GetInteger(string name)
        {
            int value;
            return _ints.TryGetValue(name, out value) ? value : 0;
        }

        /// <summary>Sets a bool parameter.</summary>
        public void SetBool(string name, bool value)
        {
            _bools[name] = value;
        }

        /// <summary>A bool or trigger parameter (false when unset).</summary>
        public bool GetBool(string name)
        {
            bool value;
            return _bools.TryGetValue(name, out value) && value;
        }

        /// <summary>Sets a trigger; it stays set until ResetTrigger.</summary>
        public void SetTrigger(string name)
        {
            _bools[name] = true;
        }

        /// <summary>Clears a trigger.</summary>
        public void ResetTrigger(string name)
        {
            _bools[name] = false;
        }

        /// <summary>Plays a state on a layer (-1 means the first layer) from a normalized time.</summary>
        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            _states[layer < 0 ? 0 : layer] = new AnimatorStateInfo(stateName, float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime);
        }

        /// <summary>The state a layer was last told to play.</summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            AnimatorStateInfo info;
            return _states.TryGetValue(layerIndex, out info) ? info : new AnimatorStateInfo(null, 0f);
        }

        /// <summary>Leaves recorder playback mode; there is no recorder here, so nothing changes.</summary>
        public void StopPlayback()
        {
        }
    }
}
