/*
 * Keeps one instance that survives scene loads, reachable through a static field, and offers
 * request, show and callback methods for banner, interstitial, native express and rewarded video
 * ads. The callbacks that act print a log line, and closing an interstitial or a rewarded video
 * calls the matching request method straight away. OutputMessage only accepts text and stores it
 * in a static field.
 */
using UnityEngine;
using System;

public class ChiefMediationHandler : MonoBehaviour
{
    public static ChiefMediationHandler Instance;

    /// <summary>
    /// Write-only: there is no getter, so the stored text is only readable inside this class.
    /// </summary>
    public static string OutputMessage
    {
        set
        {
            outputMessage = value;
        }
    }

    static string outputMessage = string.Empty;
    float deltaTime;

    string Android_NativeAd_id = string.Empty;

    private void Awake()
    {
        // The most recent Awake sets the reference, so with two instances the later one is what
        // callers reach.
        Instance = this;

        // Keeps this object across scene changes so Instance stays valid after a load.
        DontDestroyOnLoad(gameObject);
    }

    public void Start()
    {
    }

    public void Update()
    {
    }

    public void OnGUI()
    {
    }

    public void RequestBanner()
    {


    }

    public void RequestInterstitial()
    {
    }

    public void RequestNativeExpressAdView()
    {

    }

    public void RequestRewardBasedVideo()
    {

    }

    public void ShowInterstitial()
    {
    }

    public void ShowRewardBasedVideo()
    {
    }


    #region Ad callback event handlers.

    /// <summary>
    /// The callbacks that take sender and EventArgs follow the .NET EventHandler shape, so they can
    /// be subscribed to events of that type.
    /// </summary>
    public void HandleAdLoaded(object sender, EventArgs args)
    {
    }

    public void HandleAdOpened(object sender, EventArgs args)
    {
        // print is the MonoBehaviour helper that writes to the Unity console like Debug.Log.
        print("HandleAdOpened event received");
    }

    public void HandleAdClosed(object sender, EventArgs args)
    {
        print("HandleAdClosed event received");
    }

    public void HandleAdLeftApplication(object sender, EventArgs args)
    {
        print("HandleAdLeftApplication event received");
    }

    /// <summary>
    /// The failed-to-load handlers take no arguments, unlike the other callbacks, so they cannot be
    /// attached to EventHandler events directly.
    /// </summary>
    public void HandleAdFailedToLoad()
    {
    }

    public void HandleInterstitialLoaded(object sender, EventArgs args)
    {
        print("HandleInterstitialLoaded event received");
    }

    public void HandleInterstitialOpened(object sender, EventArgs args)
    {
    }

    public void HandleInterstitialClosed(object sender, EventArgs args)
    {
        print("HandleInterstitialClosed event received");
        // Every close leads straight into a new interstitial request.
        RequestInterstitial();
    }

    public void HandleInterstitialLeftApplication(object sender,
            EventArgs args)
    {
        print("HandleInterstitialLeftApplication event received");
    }

    public void HandleInterstitialFailedToLoad()
    {
    }

    public void HandleNativeExpressAdLoaded(object sender,
            EventArgs args)
    {
        print("HandleNativeExpressAdAdLoaded event received");
    }

    public void HandleNativeExpressAdOpened(object sender, EventArgs args)
    {
        print("HandleNativeExpressAdAdOpened event received");
    }

    public void HandleNativeExpressAdClosed(object sender, EventArgs args)
    {
        print("HandleNativeExpressAdAdClosed event received");
    }

    public void HandleNativeExpressAdLeftApplication(object sender,
            EventArgs args)
    {
        print("HandleNativeExpressAdAdLeftApplication event received");
    }

    public void HandleNativeExpresseAdFailedToLoad()
    {
    }

    public void HandleRewardBasedVideoLoaded(object sender, EventArgs args)
    {
        print("HandleRewardBasedVideoLoaded event received");
    }

    public void HandleRewardBasedVideoOpened(object sender, EventArgs args)
    {
        print("HandleRewardBasedVideoOpened event received");
    }

    public void HandleRewardBasedVideoStarted(object sender, EventArgs args)
    {
        print("HandleRewardBasedVideoStarted event received");
    }

    public void HandleRewardBasedVideoClosed(object sender, EventArgs args)
    {
        print("HandleRewardBasedVideoClosed event received");
        // Every close leads straight into a new rewarded video request.
        RequestRewardBasedVideo();
    }

    public void HandleRewardBasedVideoLeftApplication(object sender,
            EventArgs args)
    {
        print("HandleRewardBasedVideoLeftApplication event received");
    }

    public void HandleRewardBasedVideoFailedToLoad()
    {
    }

    /// <summary>
    /// Takes no arguments, so no reward amount or type reaches it.
    /// </summary>
    public void HandleRewardBasedVideoRewarded()
    {
    }
    #endregion
}
