using System;
using UnityEngine;

/// <summary>
/// Handles rewarded video ads
/// </summary>
public class VideoAdHandler : MonoBehaviour
{
    #region Variables
    //A reference to this class
    public static VideoAdHandler Instance;

    private static Action callBack;
    private static Action failedCallback;
    private static Action startCallback;
    #endregion

    #region Regular Functions
    private void Awake()
    {
        // Instance always points to the most recently awakened handler.
        Instance = this;
    }
    public void ShowRewardVideo(Action cb)
    {
        Adunion4Unity.Instance.ShowVideoAd("18");
        // The reward callback is handed to AdVedioCallBack. This class never calls it itself, so
        // the reward depends on that class reporting the finished video.
        AdVedioCallBack.Instance.SetCallback(cb);
        Debug.Log("VideoAdHandler.ShowRewardVideo()");
    }       
    /// <summary>
    /// Shows a rewarded video. With the given callbacks
    /// </summary>
    /// <param name="onComplete">On ad has been shown</param>
    /// <param name="onFail">On ad cannot not be shown, because it's not yet available</param>
    /// <param name="onStart">On ad start</param>
    public void ShowRewardVideo(Action onComplete,Action onFail, Action onStart = null)
    {
    }
    #endregion

    #region Events
    //Triggered when a rewarded video has just been closed
    private void OnVideoClosed(object sender, EventArgs args)
    {
    }

    //Triggered when a video ad has just started
    private void OnStartCallback(string value)
    {
    }

    //Triggered when a video fails to reward
    private void OnVideoFailed(string name)
    {
    }

    /// <summary>
    /// Determins if a rewarded video is available
    /// </summary>
    public bool IsRewardedVideoAvailable()
    {
        return true; /*Ad is always available*/
    }
   

    /// <summary>
    /// Triggered when a video has been watched until the end (Or skipped after some time)
    /// </summary>
    private void OnVideoCompleted()
    {
    }
    #endregion
}
