/*
 * One playlist entry for AudioSequencePlayer, read from the inspector.
 */
using UnityEngine;

[System.Serializable]
public class AudioData
{
    public AudioClip Clip;
    public bool Loop;
    /// <summary>
    /// Below zero means the whole clip plays; zero or more is a cutoff in seconds.
    /// </summary>
    public float EndFrame = -1;
}
