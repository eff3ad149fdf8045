/*
 * Implements IShowAd with empty Show, Preload and InvokeClose, so only the error and close
 * callbacks do any work. OnError marks the instance as failed, raises the fail event, then runs
 * OnClose. OnClose raises the close event only when no error is recorded, so a failure is reported
 * through the fail event alone. HasInternetConnection checks connectivity by opening an HTTP
 * stream.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using System.IO;
using System.Net;

public class ShowAdWhenLoaded : MonoBehaviour, IShowAd
{

    bool refFound;
    bool error;
    private bool isPreLoad;
    bool firstRun = true;

    void Awake()
    {}

    // Use this for initialization
    void Start()
    {
        if (firstRun)
        {
            firstRun = false;
        }
    }

    public void Show()
    { }

    public event Action OnFailCallBack;
    public event Action OnCloseCallBack;

    /// <summary>
    /// Order matters: error is set before OnClose runs so that the close event stays silent, and
    /// nothing in this class resets the flag afterwards.
    /// </summary>
    void OnError()
    {
        error = true;
        if (OnFailCallBack != null)
        {
            OnFailCallBack();
        }
        OnClose();
    }


    void OnClose()
    {
        if (!error && OnCloseCallBack != null)
        {
            OnCloseCallBack();
        }
    }


    // This function tests internet connectivity
    bool HasInternetConnection()
    {
        WebClient client = null;
        Stream stream = null;
        try
        {
            client = new WebClient();
            // Any WebException counts as offline; other exception types are not caught here and
            // pass to the caller.
            stream = client.OpenRead("http://www.google.com");
            Debug.Log("Internet Available");
            return true;
        }
        catch (WebException e)
        {
            Debug.Log(e);
            return false;
        }
        finally
        {
            if (client != null)
            {
                client.Dispose();
            }
            if (stream != null)
            {
                stream.Dispose();
            }
        }
    }

    public void Preload()
    { }

    private void OnReceive()
    {
        isPreLoad = true;
    }

    public void ClearFailCallBack()
    {
        OnFailCallBack = null;
    }

    public void ClearCloseCallBack()
    {
        OnCloseCallBack = null;
    }

    public void InvokeClose()
    { }


}
