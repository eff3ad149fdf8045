/*
 * Receives payment results as comma-separated strings on a persistent object created by
 * Adunion4Unity, and on success sets IS_ADS_FREE and hands the third field to a listener.
 * SetCallback registers that listener, and in debug mode invokes it at once with the string
 * Adunion4Unity.Pay stored.
 */
using System;
using UnityEngine;
public class AdPayCallback : MonoBehaviour {

    Action<string> callback;
 
    private static AdPayCallback mInstance;
    //声明一个静态对象用于缓存实例
    public static AdPayCallback Instance
    {
        get
        {
            return mInstance;
        }
    }
    void Awake()
    {
        Debug.Log("+++AdPayCallback Awake: ");
        mInstance = this;                                   //赋值
        DontDestroyOnLoad(this.gameObject);
    }
    public void handleResult(string result)
    {
        Debug.Log("+++AdPayCallback handleResult: " + result);
        if (!string.IsNullOrEmpty(result))
        {
            // Only a first field of exactly "1" counts as success, e.g. "1,id,name" passes "name"
            // to the listener.
            string[] payStr = result.Split(',');   //1，商品id，商品名称
            if (payStr[0].Equals("1"))
            {
                Debug.Log("+++AdPayCallback payid : " + payStr[1]);
                Debug.Log("+++AdPayCallback payStr : " + payStr[2]);
                // 手机支付设置为去广告
                if (PlayerPrefs.GetInt("IS_ADS_FREE",0)!=1)
                {
                    PlayerPrefs.SetInt("IS_ADS_FREE", 1);
                }
                if (callback!=null)
                {
                    callback(payStr[2]);
                    // Cleared after firing, so each registration receives at most one result.
                    callback = null;
                }
            }
        }
    }

    public void SetCallback(Action<string> action)
    {
        callback = action;
        if (Adunion4Unity.Instance.isDebug)
        {
            // 模拟支付成功回调
            callback(Adunion4Unity.Instance.debugPayStr);
        }
    }

}
