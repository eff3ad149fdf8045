/*
 * Wraps the Android ad and payment Java classes behind a lazily created singleton, so game code
 * can show ads, start payments, show toasts and dialogs, and place overlay icons through plain C#
 * calls. The first read of Instance runs Init, which looks up both Java classes and the current
 * Activity, initialises them, and creates the two callback GameObjects whose names the Java side
 * is given. Icon helpers choose an image name and layout from PlayerPrefs counters and forward
 * them to showVideoIcon. isShowVideoIcon and curIconName record what was last shown for touch
 * checks and the promotion logic.
 */
using System;
using UnityEngine;

public class Adunion4Unity
{
    private static Adunion4Unity mInstance;
    //Andorid广告包名   
    private readonly String AdndroidAdPackageName = "com.offsdkcallnov.UnityCallOffNov";
    private readonly String UnityPlayerName = "com.unity3d.player.UnityPlayer";    // Unity类名    
    private readonly String AndroidPayClassName = "paycom.paynovoff.PayCallNovOff";    //支付类名    
                                                                               // 广告读取类   
    private AndroidJavaClass mAndroidAdClass = null;
    // 支付类   
    private AndroidJavaClass mAndroidPayClass = null;
    // Android当前Activity activty   
    private AndroidJavaObject mActivity = null;
    // 窗口管理器   
    private AndroidJavaObject mWindow = null;
    // 调试开关：调试开关，true时获取模拟数据，false时获取后台真实数据  
    internal bool isDebug = false;
    /// <summary>
    /// Filled by Pay(int, string) and handed by AdPayCallback.SetCallback to its listener when
    /// isDebug is true.
    /// </summary>
    internal string debugPayStr = "";

    /// <summary>
    /// Gates CheckInVideoIconArea; set by the seven-argument ShowVideoIcon and cleared by
    /// HiddenVideoIcon.
    /// </summary>
    private bool isShowVideoIcon = false;
    public string curIconName = "";
    /// <summary>
    /// Real time in seconds when showMainPromoteIcon last passed its cooldown and showed a
    /// promotion.
    /// </summary>
    public float displayTime = 0;
    public bool shouldshowTankAfterHidden = false;
    //静态接口，用于访问Ad4UnityInstance对象
    public static Adunion4Unity Instance
    {
        get
        {
            // The first access builds the instance and runs Init before returning it, so later
            // calls reuse the same Java handles and callback objects.
            if (mInstance == null)
            {
                mInstance = new Adunion4Unity();
                mInstance.Init();
            }
            return mInstance;
        }
    }

    // 初始化，并进行读取广告类、当前Activity等信息   
    private void Init()
    {
        // 如果当前mAndroidAdClass为空 则创建新的mAndroidAdClass类   
        if (null == mAndroidAdClass)
        {
            mAndroidAdClass = new AndroidJavaClass(AdndroidAdPackageName); // 根据包名获取当前的AD读取类   
        }
        if (null == mAndroidPayClass)
        {
            mAndroidPayClass = new AndroidJavaClass(AndroidPayClassName);//  根据包名获取当前的Pay读取类   
        }
        // 如果当前Activity为空，则根据根路径获取Activity  
        if (null == mActivity)
        {
            // The using block disposes only the temporary UnityPlayer class handle; the Activity
            // object fetched from it is kept in mActivity.
            using (AndroidJavaClass jc = new AndroidJavaClass(UnityPlayerName))
            {
                mActivity = jc.GetStatic<AndroidJavaObject>("currentActivity"); //  获取当前Activity 

            }
        }
        // Both native setup calls need the Activity, so they run only after it is fetched and are
        // skipped if it is missing.
        if (mAndroidAdClass != null && mActivity != null)
        {
            mAndroidAdClass.CallStatic("init", mActivity);
        }
        if (mAndroidPayClass != null && mActivity != null)
        {
            mAndroidPayClass.CallStatic("onCreate", mActivity);
        }
        if (mWindow == null && mActivity != null)
        {
            mWindow = mActivity.Call<AndroidJavaObject>("getWindow");
        }
        // The names given to the Java classes must match the objects that carry AdVedioCallBack
        // and AdPayCallback; adding AdPayCallback runs its Awake, which sets
        // AdPayCallback.Instance.
        GameObject obj = new GameObject();
        obj.name = "AdVedioCallBack";
        SetHandleName(obj.name);
        obj.AddComponent<AdVedioCallBack>();
        GameObject obj2 = new GameObject();
        obj2.name = "PayCallback";
        if (mAndroidPayClass!= null)
        {
            mAndroidPayClass.CallStatic("setHandleName", obj2.name);
        }
        obj2.AddComponent<AdPayCallback>();
    }


    // 传递AD Handler游戏对象名  
    private void SetHandleName(string name)
    {
        // Unlike the pay class, the ad class receives the Activity along with the object name.
        mAndroidAdClass.CallStatic("setHandleName", mActivity, name);
    }
    public void ShowBanner(string position)
    {
    }
    public void CloseBanner()
    {

        // Only logs; no native call is made.
        Debug.Log("+++ Close banner For init");
    }
    public void FbShare()
    {
        Debug.Log("+++ Share To Fb");
        mAndroidAdClass.CallStatic("shareFb", mActivity);
    }
    public void SetAdFree()
    {
        Debug.Log("+++ Ads is free now");
        PlayerPrefs.SetInt("IS_ADS_FREE", 1);
    }
    // 展示全屏广告  
    public void AndroidFullAd(String type)
    {
        // Full-screen ads are skipped once IS_ADS_FREE is 1, which SetAdFree or a successful
        // result in AdPayCallback sets.
        if (PlayerPrefs.GetInt("IS_ADS_FREE", 0) == 1)
        {
            Debug.Log("+++ FullAd: " + type + " is Free");
        }
        else
        {
            Debug.Log("+++ ShowFullScreenAd: " + type);
            mAndroidAdClass.CallStatic("showFullAd", mActivity, type);
        }

    }

    public void ShowFullScreenAd(String type)
    {
        // Forwards to AdVedioCallBack instead of calling AndroidFullAd directly.
        AdVedioCallBack.Instance.showDelayFull(type);
        
    }

    // 展示视频广告  
    public void ShowVideoAd(String type)
    {
        Debug.Log("+++ Ad ======>type:" + type);
        // Unlike AndroidFullAd, this checks only isDebug and ignores IS_ADS_FREE.
        if (isDebug)
        {
            Debug.Log("+++ [Debug]ShowVideoAd");
        }
        else
        {
            Debug.Log("+++ ShowVideoAd: " + type);
            mAndroidAdClass.CallStatic("showVideo", mActivity, type);
        }

    }
    public void ExitGame()
    {
        // Skipped when the ad class was not found; the prompt text is passed to the Java
        // showExitDialog.
        if (mAndroidAdClass != null)
        {
            Debug.Log("+++ ExitGame: ");
            mAndroidAdClass.CallStatic("showExitDialog", mActivity,"Are you sure exit game?");
        }
    }
    // 支付
    public void Pay(int payid)
    {
        // Does nothing when the pay class was not found.
        if (mAndroidPayClass != null)
        {
            Debug.Log("+++ pay id: " + payid);
            mAndroidPayClass.CallStatic("doCharge", payid);
        }
    }

    // 支付
    public void Pay(int payid, string payStr)
    {
        plusLog("Pay Raw Id== " + payid);
        if (mAndroidPayClass != null)
        {
            Debug.Log("+++ pay id: " + payid);
            // Saved before the native call so that, in debug mode, AdPayCallback.SetCallback can
            // hand the same string to its listener.
            debugPayStr = payStr;
            mAndroidPayClass.CallStatic("doCharge", payid, payStr);
        }
    }
    public void ShowToast(string s)
    {
        Debug.Log("+++Show Tosat：" + s);
        mAndroidAdClass.CallStatic("toast", s);
    }
    public long getFakeServerTime()
    {
        DateTime time = new DateTime(1970, 1, 1); // new DateTime(1970, 1, 1)是我们为客户端设定的初始时间
        // DateTime.Now is local time, so the result follows the device clock and time zone; one
        // day after the start gives 864,000,000,000 ticks, divided by 10,000,000 = 86,400 seconds.
        TimeSpan span = DateTime.Now - time;  // 获取系统当前时间与客户端设定的初始时间的时间差
        long ts = span.Ticks / TimeSpan.TicksPerSecond;  // Ticks的值是以100纳秒计时的，所以要除以10000000得到秒数
        return ts; //返回秒为单位的时间
    }
    public void Toast(string msg)
    {
        Debug.Log("+++ Show Toast:" + msg);
        // Calls the Java showAlertDialog method, whereas ShowToast calls toast.
        mAndroidAdClass.CallStatic("showAlertDialog", msg);
    }

    public void ShowVideoRewardDlg(int gold)
    {
        String msg = String.Format("Congratulations! Get a double rewards, Gold: {0}", gold);
        Toast(msg);
    }

    public void ShowVideoIcon(string imgName, string position, int x, int y, int w, int h, bool animation)
    {
        // State is updated before the native call so CheckInVideoIconArea and showMainPromoteIcon
        // see the new icon.
        isShowVideoIcon = true;
        curIconName = imgName;
        mAndroidAdClass.CallStatic("showVideoIcon", imgName, position, x, y, w, h, animation);
    }

    public void HiddenVideoIcon()
    {
        Debug.Log("+++ Hidden icon");
        isShowVideoIcon = false;
        curIconName = "";
        mAndroidAdClass.CallStatic("hiddenVideoIcon");
    }

    public void ShowVideoIcon()
    {
        ShowVideoIcon("doublereward_icon", "14", 70, 30, 226, 165,true);
    }

    

    public bool CheckInVideoIconArea()
    {
        if (!isShowVideoIcon) return false;
        // Only the first touch in its Began phase counts, so a held finger is reported once; the
        // screen position goes unchanged to Java, which decides whether it hits the icon.
        if (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began)
        {
            float x = Input.GetTouch(0).position.x;
            float y = Input.GetTouch(0).position.y;
            bool flag = mAndroidAdClass.CallStatic<bool>("checkVideoIconClick", x, y);
            Debug.Log("+++ CheckInVideoIconArea : x: " + x + " y: " + y + "flag: " + flag);
            return flag;
        }
        return false;
    }

    public String dealText(String stringIn)
    {
        // Returns the input unchanged and only logs both values.
        String stringOut = stringIn;

        Debug.Log("+++ StringIn== " + stringIn + " ---StringOut== " + stringOut);
        return stringOut;
    }


    public void LogGOsChildsName(GameObject go)
    {
        // GetComponentsInChildren includes go itself and, by default, skips inactive children.
        Transform[] childs = go.GetComponentsInChildren<Transform>();
        String names = "+++ GameObject " + go.name + " has childs as follow: ";
        foreach (Transform it in childs)
        {
            names += "\n" + it.name;
        }
        Debug.Log(names);
    }

    public void HideChildeByName(GameObject go, String[] names)
    {
        // The array is captured before any deactivation, so hiding a parent does not drop its
        // children from the loop; every object whose name matches is hidden, and names2 logs all
        // visited objects.
        Transform[] childs = go.GetComponentsInChildren<Transform>();
        String names2 = "+++ GameObject " + go.name + " has childs as follow: ";
        foreach (Transform it in childs)
        {
            for (int k = 0; k < names.Length; k++)
            {
                if (names[k] == it.name)
                {
                    it.gameObject.SetActive(false);
                    Debug.Log("+++ child [" + it.name + "] has been deactivated");
                }
            }

            names2 += "\n" + it.name;
        }
        Debug.Log(names2);
    }

    public void LogComponetsName(GameObject go)
    {
        Component[] components = go.GetComponents<Component>();
        String names = "+++ GameObject " + go.name + " has components as follow: ";
        foreach (Component it in components)
        {
            names += "\n" + it.GetType();
        }
        Debug.Log(names);
    }

    public void plusLog(System.Object obj)
    {
        Debug.Log("+++ " + obj);
    }

    public void show5XVideoIcon()
    {
        ShowVideoIcon("X5VideoIcon", "14", 50, 30, 709, 522, false);
    }

    public void ShowVideoIcon(String name)
    {

        Debug.Log("+++ icon name:" + name);
        // Any name containing cannon uses layout 19 at (100, 90); unmatched names, including an
        // empty one, fall back to layout 14 at (50, 50) sized 200 by 100.
        if (name.Contains("cannon"))
        {
            ShowVideoIcon(name, "19", 100, 95-5, 250, 125, true);
        }
        else if (name.Equals("powerups_icon"))
        {
            ShowVideoIcon(name, "18", 50, 95, 267, 135, true);
        }
        else if (name.Equals("splash_icon"))
        {
            ShowVideoIcon(name, "18", 50, 50, 1280, 768, true);
        }
        else
        {
            ShowVideoIcon(name, "14", 50, 50, 200, 100, true);
        }
    }

    public void ShowCannonIcon(Boolean b300)
    {
        // Cleared before choosing, even when no icon ends up shown.
        AdVedioCallBack.showIcon = false;
        if (b300)
        {
            // Counts 3, 2, 1 pick cannon23, cannon22, cannon21; 0 or less returns without showing
            // anything, and a count above 3 leaves name empty, which ShowVideoIcon(string) sends
            // to its default layout.
            int count = PlayerPrefs.GetInt("Cannon2", 3);
            String name = "";
            if (count == 3)
            {
                name = "cannon23";
            }
            if (count == 2)
            {
                name = "cannon22";
            }
            if (count == 1)
            {
                name = "cannon21";
            }
            if (count <= 0) return;
            ShowVideoIcon(name);
        }
        else
        {
            // Same mapping as the other branch, reading Cannon3 and choosing cannon33, cannon32 or
            // cannon31.
            int count = PlayerPrefs.GetInt("Cannon3", 3);
            String name = "";
            if (count == 3)
            {
                name = "cannon33";
            }
            if (count == 2)
            {
                name = "cannon32";
            }
            if (count == 1)
            {
                name = "cannon31";
            }
            if (count <= 0) return;
            ShowVideoIcon(name);
        }


    }

    public void showFreeTankIcon()
    {
        int x = 2;
        int y = 95;
        int w = 289;
        int h = 187;
        bool animation = true;
        // Unlock flags raise the stored counter to at least 3, 8 or 18, checked in that order;
        // e.g. with Leopard_Stats unlocked and a count of 5, the count becomes 18 and
        // AddMoneyVideoIcon is shown.
        int freeTankCount = PlayerPrefs.GetInt("ADS_COUNT", 0);
        if (SecurePlayerPrefs.GetString("T90_Stats", "").Contains("<Unlocked>true</Unlocked>") && freeTankCount < 3)
        {
            freeTankCount = 3;
            PlayerPrefs.SetInt("ADS_COUNT", freeTankCount);

        }
        if (SecurePlayerPrefs.GetString("M1_Abram_Stats", "").Contains("<Unlocked>true</Unlocked>") && freeTankCount < 8)
        {
            freeTankCount = 8;
            PlayerPrefs.SetInt("ADS_COUNT", freeTankCount);
        }
        if (SecurePlayerPrefs.GetString("Leopard_Stats", "").Contains("<Unlocked>true</Unlocked>") && freeTankCount < 18)
        {
            freeTankCount = 18;
            PlayerPrefs.SetInt("ADS_COUNT", freeTankCount);
        }

        
        // Counts 0 to 18 each map to one image, the number in its name counting down within each
        // tank's range; counts outside 0 to 18 show no new icon.
        if (freeTankCount == 0)
        {
            ShowVideoIcon("T90VideoIcon3", "19", x, y, w,  h, animation);
        }
        else if (freeTankCount == 1)
        {
            ShowVideoIcon("T90VideoIcon2", "19", x, y, w, h, animation);
        }
        else if (freeTankCount == 2)
        {
            ShowVideoIcon("T90VideoIcon1", "19", x, y, w, h, animation);
        }
        else if (freeTankCount == 3)
        {
            ShowVideoIcon("M1VideoIcon5", "19", x, y, w, h, animation);
        }
        else if (freeTankCount == 4)
        {
            ShowVideoIcon("M1VideoIcon4", "19", x, y, w, h, animation);
        }
        else if (freeTankCount == 5)
        {
            ShowVideoIcon("M1VideoIcon3", "19", x, y, w,  h, animation);
        }
        else if (freeTankCount == 6)
        {
            ShowVideoIcon("M1VideoIcon2", "19", x, y, w, h, animation);
        }
        else if (freeTankCount == 7)
        {
            ShowVideoIcon("M1VideoIcon1", "19", x, y, w, h, animation);
        }
        else if (freeTankCount == 8)
        {
            ShowVideoIcon("LeopardVideoIcon10", "19", x, y,w,  h, animation);
        }
        else if (freeTankCount == 9)
        {
            ShowVideoIcon("LeopardVideoIcon9", "19", x, y, w,  h, animation);
        }
        else if (freeTankCount == 10)
        {
            ShowVideoIcon("LeopardVideoIcon8", "19", x, y, w, h, animation);
        }
        else if (freeTankCount == 11)
        {
            ShowVideoIcon("LeopardVideoIcon7", "19", x, y, w,  h, animation);
        }
        else if (freeTankCount == 12)
        {
            ShowVideoIcon("LeopardVideoIcon6", "19", x, y, w, h, animation);
        }
        else if (freeTankCount == 13)
        {
            ShowVideoIcon("LeopardVideoIcon5", "19", x, y, w, h, animation);
        }
        else if (freeTankCount == 14)
        {
            ShowVideoIcon("LeopardVideoIcon4", "19", x, y, w,  h, animation);
        }
        else if (freeTankCount == 15)
        {
            ShowVideoIcon("LeopardVideoIcon3", "19", x, y, w, h, animation);
        }
        else if (freeTankCount == 16)
        {
            ShowVideoIcon("LeopardVideoIcon2", "19", x, y, w,  h, animation);
        }
        else if (freeTankCount == 17)
        {
            ShowVideoIcon("LeopardVideoIcon1", "19", x, y, w, h, animation);
        }
        else if (freeTankCount == 18)
        {
            ShowVideoIcon("AddMoneyVideoIcon", "19", x, y, w, h, animation);
        }

        // Set for every count, even one that showed nothing, and it overwrites the image name
        // ShowVideoIcon stored; showMainPromoteIcon checks for this value.
        curIconName = "freeTankIcon";

    }

    public void showFreeSkinIcon()
    {
        int x = 95;
        int y = 82;
        // 368/2 and 138/2 give 184 by 69.
        int w = 368/2;
        int h = 138/2;
        bool animation = true;
        int freeSkinCount = PlayerPrefs.GetInt("ADS_COUNT_SKIN", 0);
        // An unlocked Digital skin hides the icon whatever the counter; counts 0, 1, 2 show
        // freeSkinIcon3, 2, 1, count 3 hides, and other values leave the icon as it was.
        if (SecurePlayerPrefs.GetString("UnlockedSkins", "").Contains("Digital"))
        {
            HiddenVideoIcon();

        }
        else
        {
            if (freeSkinCount == 0)
            {
                ShowVideoIcon("freeSkinIcon3", "19", x, y, w, h, animation);
                curIconName = "freeSkinIcon";
            }
            else if (freeSkinCount == 1)
            {
                ShowVideoIcon("freeSkinIcon2", "19", x, y, w, h, animation);
                curIconName = "freeSkinIcon";
            }
            else if (freeSkinCount == 2)
            {
                ShowVideoIcon("freeSkinIcon1", "19", x, y, w, h, animation);
                curIconName = "freeSkinIcon";
            }
            else if (freeSkinCount == 3)
            {
                HiddenVideoIcon();
            }
        }

    }

    public void showFreeFlagIcon()
    {
        int x = 95;
        int y = 82;
        int w = 368 / 2;
        int h = 138 / 2;
        ShowVideoIcon("freeflagIcon", "19", x, y, w, h, true);
    }



    /// <summary>
    /// Seconds that must pass since updatePromoteTime before another promotion shows; starting
    /// lastTimeShowMainPromote at -60 lets the first call succeed, since realtimeSinceStartup minus
    /// -60 is at least 60.
    /// </summary>
    private float cooldownMainPromote = 60;
    private float lastTimeShowMainPromote = -60;
    public void showMainPromoteIcon()
    {
        // Records whether the free-tank icon was up before a promotion replaces it.
        if (curIconName == "freeTankIcon")
        {
            shouldshowTankAfterHidden = true;
        }
        else
        {
            shouldshowTankAfterHidden = false;
        }
        plusLog("showMainPromoteIcon,Time Interval" + (Time.realtimeSinceStartup - lastTimeShowMainPromote));
        // This method does not update lastTimeShowMainPromote; the cooldown restarts only when
        // updatePromoteTime is called.
        if (Time.realtimeSinceStartup - lastTimeShowMainPromote >= cooldownMainPromote)
        {
            displayTime = Time.realtimeSinceStartup;
            // The integer Range excludes its upper bound, so item is 0 or 1 with equal odds.
            int item = UnityEngine.Random.Range(0, 2);
            if (item == 0)
            {

                ShowVideoIcon("Add1000CoinsIcon", "16", 48, 50, 595, 522,false);

            }
            else
            {
                ShowVideoIcon("Add3ItemsIcon", "16", 48, 50, 595, 522, false);
            }
        }
    }
    
    public void updatePromoteTime()
    {
        lastTimeShowMainPromote = Time.realtimeSinceStartup;
    }

    public void showFakeLoading()
    {
        // Covers the whole screen from the origin using layout 14, without animation.
        ShowVideoIcon("fakeLoading", "14", 0, 0, Screen.width, Screen.height, false);
    }

}
