/*
 * Shows a dialog with cancel, close and checkout buttons. The cancel and close buttons both hide
 * the tab and log a cancel analytics event. Checkout hides the tab, logs its own event and then
 * runs the callbacks collected by open.
 */
using UnityEngine;
using UnityEngine.UI;
using WelbeVel.UI;
using WelbeVel.Analytics;

public class UnlockMessageLayout : MonoBehaviour 
{

    [Header("Main")]
    [SerializeField]
    private GameObject tab;

    [Header("Layout")]
    [SerializeField]
    private Text text_description;
    [SerializeField]
    private UIButton bt_cancel;
    [SerializeField]
    private UIButton bt_checkout;
    [SerializeField]
    private UIButton bt_close;

    private System.Action checkoutCallback;
    // Use this for initialization
    void Start()
    {
        // The listeners are attached in Start, so the buttons only respond once this component has
        // started.
        bt_cancel.onClick.AddListener(close);
        bt_checkout.onClick.AddListener(checkOut);
        bt_close.onClick.AddListener(close);
    }

    public void open(System.Action checkoutCallback)
    {
        tab.SetActive(true);
        // The callback is added to the stored delegate rather than replacing it, and checkOut
        // invokes everything the delegate holds.
        this.checkoutCallback += checkoutCallback;
    }

    public void close()
    {
        AnalyticsManager.CreateEvent("New_Unlock", "Cancel");
        tab.SetActive(false);
    }

    public void checkOut()
    {
        AnalyticsManager.CreateEvent("New_Unlock", "Checkout");
        tab.SetActive(false);
        // If open was never called, the delegate is null and checkout only hides the tab.
        if (checkoutCallback != null)
            checkoutCallback();
    }
}
