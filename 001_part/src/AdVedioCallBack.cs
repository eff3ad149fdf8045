/*
 * Receives the ad SDK's video-finished reports and gives out rewards. A one-shot callback set by
 * SetCallback comes first; otherwise a "19" video rewards whatever icon Adunion4Unity is showing,
 * and the view counts are kept in PlayerPrefs. Update starts such a video when the skin, flag or
 * tank icon is touched. Awake sets the instance, which is kept across scene loads. Full-screen ads
 * are shown after a real-time delay, and the pause timer keeps at most one delay running.
 */
using System;
using System.Collections;
using UnityEngine;
using WelbeVel.Garage;
using WelbeVel.Serialize;
public class AdVedioCallBack : MonoBehaviour {

    Action callback;
    Action digitalSkinCallback;
    Action freeFlagCallback;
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
        // Instance is null until Awake runs, and a later object with this component replaces the
        // earlier one.
        mInstance = this;
        DontDestroyOnLoad(this.gameObject);
    }

    // 游戏自己不检查的视频图标（免费皮肤、旗帜、坦克）：像武器图标一样，点中就播放视频
    void Update()
    {
        string icon = Adunion4Unity.Instance.curIconName;
        if ((icon == "freeSkinIcon" || icon == "freeflagIcon" || icon == "freeTankIcon") && Adunion4Unity.Instance.CheckInVideoIconArea())
        {
            Adunion4Unity.Instance.ShowVideoAd("19");
        }
    }

    // 广告SDK回调：视频看完
    public void OnVideoFinished(string type)
    {
        Debug.Log("+++AdVedioCallBack OnVideoFinished: " + type);
        if (callback != null)
        {
            // The callback is cleared before it runs, so it answers one finished video only; a
            // callback that sets a new one keeps it for the next video.
            Action cb = callback;
            callback = null;
            cb();
        }
        // 视频图标的视频（"19"）：按显示的图标发奖励
        else if (type == "19" && Adunion4Unity.Instance.curIconName == "freeSkinIcon")
        {
            // 看满3次视频解锁Digital皮肤
            int count = PlayerPrefs.GetInt("ADS_COUNT_SKIN", 0) + 1;
            // The count is kept between sessions, so from the third view on, each finished video
            // calls digitalSkinCallback again if one is set.
            PlayerPrefs.SetInt("ADS_COUNT_SKIN", count);
            if (count >= 3 && digitalSkinCallback != null)
            {
                digitalSkinCallback();
            }
            Adunion4Unity.Instance.showFreeSkinIcon();
        }
        else if (type == "19" && Adunion4Unity.Instance.curIconName == "freeflagIcon")
        {
            if (freeFlagCallback != null)
            {
                freeFlagCallback();
            }
            Adunion4Unity.Instance.HiddenVideoIcon();
        }
        else if (type == "19" && Adunion4Unity.Instance.curIconName == "freeTankIcon")
        {
            // 看满3次视频解锁T90，8次M1_Abram，18次Leopard
            int count = PlayerPrefs.GetInt("ADS_COUNT", 0) + 1;
            PlayerPrefs.SetInt("ADS_COUNT", count);
            // Only the exact counts unlock a tank. For example, the 9th view unlocks nothing, and
            // counts past 18 never unlock anything again.
            string tank = count == 3 ? "T90" : count == 8 ? "M1_Abram" : count == 18 ? "Leopard" : null;
            if (tank != null)
            {
                UnlockTank(tank);
            }
            Adunion4Unity.Instance.showFreeTankIcon();
        }
    }

    // 解锁坦克：车库里有它就像买下一样（车库也刷新），否则只存为已解锁
    void UnlockTank(string id)
    {
        GarageMenu garage = ItemSelect<GaragePlayer>.GetInstance("Shop") as GarageMenu;
        // Index stays -1 when the "Shop" menu is not a GarageMenu or has no item with that ShipID.
        int index = garage == null ? -1 : garage.Items.FindIndex(p => p.ShipID == id);
        if (index != -1)
        {
            garage.ItemPurchased(index);
            return;
        }
        // A ship that was never saved gets default stats, which are then saved as unlocked.
        ShipStats stats = SecurePlayerPrefs.GetString(id + "_Stats", "").XmlDeserializeFromString<ShipStats>() ?? CharacterShip.CreateDefaultShipsStats(true);
        stats.Unlocked = true;
        SecurePlayerPrefs.SetString(id + "_Stats", stats.XmlSerializeToString());
    }

    public void SetCallback(Action action)
    {
        callback = action;
    }

    public void SetDigitalSkin(Action action)
    {
        digitalSkinCallback = action;
    }

    // 免费旗帜图标的视频看完后的解锁，与其他视频的回调分开，只在这个视频后执行
    public void SetFreeFlag(Action action)
    {
        freeFlagCallback = action;
    }

    // 延迟展示全屏广告
    public void showDelayFull(string type)
    {
        StartCoroutine(DelayFull(type, fullAdDelay));
    }

    IEnumerator DelayFull(string type, float delay)
    {
        // Real time keeps counting while Time.timeScale is 0, so the delay still ends while the
        // game is paused.
        yield return new WaitForSecondsRealtime(delay);
        Adunion4Unity.Instance.AndroidFullAd(type);
    }

    // 暂停菜单打开后计时，超时展示全屏广告
    public void stratPauseTimer()
    {
        // Stopping first keeps a single pause timer, so a second call restarts the count.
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
