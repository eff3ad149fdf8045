/*
 * Implements IShowAd around a timeout. Show clears the error flag and starts a timer that Update
 * advances with unscaled time, so a zero time scale does not stall it. When the timer passes
 * timeoutLength, Timeout calls OnClose, which stops the timer and raises the close event unless an
 * error was recorded. OnError sets that flag and raises the fail event before closing.
 */
using UnityEngine;
using System;

public class ShowMediatedAdOnLoad : MonoBehaviour, IShowAd
{
    
    bool refFound;
    bool error;
    bool isPreLoad;
    bool timeoutRunning;
    float timeoutTimer;
    public float timeoutLength;
    bool firstRun = true;

    void Update()
    {
        if (!timeoutRunning)
        {
            return;
        }

        timeoutTimer += Time.unscaledDeltaTime;

        if (timeoutTimer > timeoutLength)
        {
            Timeout();
            timeoutRunning = false;
            timeoutTimer = 0f;
        }
    }

    void DebugLog(string message)
    {
        Debug.Log(string.Format("{0} : {1}", this, message));
    }

    public void Show()
    {
        timeoutRunning = true;
        timeoutTimer = 0f;
        error = false;
    }

    public event Action OnFailCallBack;
    public event Action OnCloseCallBack;

    void OnFail()
    {
        OnError(string.Empty);
    }

    void OnError(string err = "")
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
        timeoutRunning = false;
        timeoutTimer = 0f;
        if (!error && OnCloseCallBack != null)
        {
            OnCloseCallBack();
        }
    }

    public void Timeout()
    {
        OnClose();
    }

    public void Preload()
    {}

    private void OnReceive() 
    {}

    public void ClearFailCallBack()
    {
        OnFailCallBack = null;
    }

    public void ClearCloseCallBack()
    {
        OnCloseCallBack = null;
    }

    /// <summary>
    /// Precondition: at least one close handler must be subscribed, since the event is invoked here
    /// without the null check that OnClose uses.
    /// </summary>
    public void InvokeClose()
    {
        OnCloseCallBack();
    }
}
