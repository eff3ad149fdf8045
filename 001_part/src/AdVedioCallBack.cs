using System;
using System.Collections;
using UnityEngine;
public class AdVedioCallBack : MonoBehaviour {

    Action callback;
    Action digitalSkinCallback;
    Coroutine pauseTimer;

    // 视频图标是否在看完视频后重新显示
    public static bool showIcon = false;
    // 购买特殊能力的次数，每6次播放一次视频
    public static int powerTimes = 0;
    // 全屏广告延迟（秒）
    public float fullAdDelay = 1f;
    // 暂停多久后展示全屏广告（秒）
    public float pauseAdDelay = 3f;
    public string pauseAdType = "Pause";

    private static AdVedioCallBack mInstance;
    //声明一个静态对象用于缓存实例
    public static AdVedioCallBack Instance
    {
        get
        {
            return mInstance;
        }
    }
    void Awake()
    {
        Debug.Log("+++AdVedioCallBack Awake: ");
        mInstance = this;
        DontDestroyOnLoad(this.gameObject);
    }

    // 广告SDK回调：视频看完
    public void OnVideoFinished(string type)
    {
        Debug.Log("+++AdVedioCallBack OnVideoFinished: " + type);
        if (callback != null)
        {
            Action cb = callback;
            callback = null;
            cb();
        }
        else if (Adunion4Unity.Instance.curIconName == "freeSkinIcon")
        {
            // 看满3次视频解锁Digital皮肤
            int count = PlayerPrefs.GetInt("ADS_COUNT_SKIN", 0) + 1;
            PlayerPrefs.SetInt("ADS_COUNT_SKIN", count);
            if (count >= 3 && digitalSkinCallback != null)
            {
                digitalSkinCallback();
            }
            Adunion4Unity.Instance.showFreeSkinIcon();
        }
    }

    public void SetCallback(Action action)
    {
        callback = action;
    }

    public void SetDigitalSkin(Action action)
    {
        digitalSkinCallback = action;
    }

    // 延迟展示全屏广告
    public void showDelayFull(string type)
    {
        StartCoroutine(DelayFull(type, fullAdDelay));
    }

    IEnumerator DelayFull(string type, float delay)
    {
        yield return new WaitForSecondsRealtime(delay);
        Adunion4Unity.Instance.AndroidFullAd(type);
    }

    // 暂停菜单打开后计时，超时展示全屏广告
    public void stratPauseTimer()
    {
        stopPauseTimer();
        pauseTimer = StartCoroutine(DelayFull(pauseAdType, pauseAdDelay));
    }

    public void stopPauseTimer()
    {
        if (pauseTimer != null)
        {
            StopCoroutine(pauseTimer);
            pauseTimer = null;
        }
    }
}
