/*
 * Rewarded video handler reachable through a static Instance set in Awake, offering show methods
 * that take completion, failure and optional start callbacks.
 */
using System;
using UnityEngine;


public class VideoAdHandlerExample : MonoBehaviour
{
    public static VideoAdHandlerExample Instance;
    static Action callBack = null;
    static Action failedCallback = null;
    static Action startCallback = null;

    private void Awake()
    {
        Instance = this;
    }

    public void ShowRewardVideo(Action cb)
    {
    }

    /// <summary>
    /// onStart defaults to null, so callers may pass only completion and failure.
    /// </summary>
    public void ShowRewardVideo(Action onComplete, Action onFail, Action onStart = null)
    {
    }

    void OnVideoClosed(object sender, EventArgs args)
    {
    }

    void OnStartCallback(string value)
    {

    }

    void OnVideoFailed(string name)
    {
    }

    /// <summary>
    /// Always reports a video as available.
    /// </summary>
    public bool IsRewardedVideoAvailable()
    {
        return true;
    }

    void OnVideoCompleted()
    {
    }
}
