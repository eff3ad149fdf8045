/*
 * Switches a spin-the-wheel screen between a free daily wheel and a paid premium wheel, swapping
 * the sign, labels and button layout to match. OnChangeSpinType flips the mode and, when asked,
 * calls RotateWheel, which only arms flags; Update then plays the flip as a two-step rotation: the
 * visible wheel turns edge-on, the wheels swap, and the other wheel turns back to face the camera.
 * The buy buttons slide in or out with staggered tweens, and the spin button stays locked until
 * the flip ends and the active wheel has spins left.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using WelbeVel.Analytics;
using WelbeVel.SpinTheWheel;
using WelbeVel.UI;

public class ChangeSpinType : MonoBehaviour
{
    [Header("Wheels")]
    public DailySpin FreeWheelScript;
    public GameObject FreeWheel;
    public PaidSpin IAPWheelScript;
    public GameObject IAPWheel;
    [Header("Buttons and Objects")]
    public UIButton BackBtn;
    public UIButton ChangeWheelBtn;
    public UIButton SpinBtn;
    public GameObject FreeSpinBtn;
    public Image IAPBtnGlow;
    public GameObject BuyIAPSpins;
    public Sprite DailySpinSign;
    public Sprite IAPSpinSign;
    public Image Sign;
    public Text IAPSpinBtnText;
    public Text ChangeWheelText;
    public List<GameObject> IAPBuyButtons = new List<GameObject>();
    [Header("Tween Positions")]
    public Transform TweenStartPos;
    public Transform TweenEndPos;
    private WheelMode CurrentMode;
    private bool isSpinButtonInteracable = true;
    private bool FlipWheel;
    bool frontrotation, backrotation, nextRotation;
    Tween front, back;
    GameObject frontWheel, backWheel;
    private bool isSpinButtonInteracableUpdate = false;

    string premiumSpins = "PREMIUM SPINS";
    string dailySpins = "DAILY SPINS";

    public void Awake()
    {
        // Each localized label falls back to its English default when the lookup returns an empty
        // string.
        premiumSpins = I2.Loc.ScriptLocalization.Get("Daily Spins/Premium Spins");
        dailySpins = I2.Loc.ScriptLocalization.Get("Daily Spins/Daily Spins");

        if (dailySpins == string.Empty)
        {
            dailySpins = "DAILY SPINS";
        }
        if (premiumSpins == string.Empty)
        {
            premiumSpins = "PREMIUM SPINS";
        }
        IAPSpinBtnText.text = dailySpins;

        // The paid wheel reuses the free wheel's spin curve, so both wheels decelerate the same
        // way.
        IAPWheelScript.SpinCurve = FreeWheelScript.SpinCurve;
        BackBtn.onClick.AddListener(ResetWheelOnExit);
        ChangeWheelBtn.onClick.AddListener(OnChangeWheelButtonClicked);
        Sign.sprite = DailySpinSign;
        Adunion4Unity.Instance.LogGOsChildsName(BackBtn.transform.parent.gameObject);
        Debug.Log("+++++++++++++++++++++++++++++");
        string[] Moregames = { "MoregamesBTN", "MoreGames_TXT" };
        Adunion4Unity.Instance.HideChildeByName(BackBtn.transform.parent.gameObject, Moregames);
    }

    public void OnChangeSpinType(bool rotatewheel = true)
    {

        if (rotatewheel)
            RotateWheel();

        if (CurrentMode == WheelMode.IAP)
        {
            CurrentMode = WheelMode.Free;
            //wheel switch

            IAPWheelScript.enabled = false;
            FreeWheelScript.enabled = true;

            Sign.sprite = DailySpinSign;
            IAPSpinBtnText.text = dailySpins;
            ChangeWheelText.text = premiumSpins;
            IAPBtnGlow.enabled = true;

            ShowExtraButtons(false);
            FreeWheelScript.ResetAllItemEffects();

            if (!rotatewheel)
            {
                IAPWheel.SetActive(false);
                FreeWheel.SetActive(true);
                FreeWheel.transform.eulerAngles = Vector3.zero;

                for (int i = 0; i < IAPBuyButtons.Count; i++)
                {
                    IAPBuyButtons[i].transform.position = new Vector3(TweenStartPos.position.x, IAPBuyButtons[i].transform.position.y, IAPBuyButtons[i].transform.position.z);
                }
            }

        }
        //Paid
        else
        {
            CurrentMode = WheelMode.IAP;

            FreeWheelScript.enabled = false;
            IAPWheelScript.enabled = true;

            Sign.sprite = IAPSpinSign;
            IAPSpinBtnText.text = premiumSpins;
            ChangeWheelText.text = dailySpins;

            IAPBtnGlow.enabled = false;

            ShowExtraButtons(true);
            IAPWheelScript.ResetAllItemEffects();
        }
    }

    public void RotateWheel()
    {
        // Completing any running tweens first snaps the wheels to their end angles, so a second
        // flip does not start from a half-turned wheel.
        if (front != null)
            front.Complete();
        if (back != null)
            back.Complete();
        // This is read before OnChangeSpinType changes the mode, so frontWheel is the wheel now on
        // screen and backWheel is the one about to appear.
        if (CurrentMode == WheelMode.Free)
        {
            frontWheel = FreeWheel.gameObject;
            backWheel = IAPWheel.gameObject;
        }
        else if (CurrentMode == WheelMode.IAP)
        {
            frontWheel = IAPWheel.gameObject;
            backWheel = FreeWheel.gameObject;
        }
        // The incoming wheel starts edge-on at -90 degrees on Y, keeping its Z spin, so the second
        // tween can turn it back to 0.
        backWheel.transform.eulerAngles = new Vector3(0f, -90f, backWheel.transform.eulerAngles.z);

        // These flags drive the flip sequence in Update; the wheel button and spin button stay
        // locked until that sequence ends.
        FlipWheel = true;
        frontrotation = true;
        backrotation = false;
        nextRotation = false;

        ChangeWheelBtn.Interactable = false;
        isSpinButtonInteracable = false;
    }

    public void ShowExtraButtons(bool ShowIAPButtons)
    {
        if (ShowIAPButtons)
        {
            FreeSpinBtn.transform.DOMoveX(TweenStartPos.position.x, 1.5f).SetUpdate(true);
            StartCoroutine(MoveIAPButtons(ShowIAPButtons));
        }
        else
        {
            FreeSpinBtn.transform.DOMoveX(TweenEndPos.position.x, 1.5f).SetUpdate(true);
            StartCoroutine(MoveIAPButtons(ShowIAPButtons));
        }
    }

    /// <summary>
    /// Buttons move one at a time, 0.2 real seconds apart, in list order when showing and in
    /// reverse when hiding. With three buttons, the last one starts moving 0.4 seconds after the
    /// first. Real-time waits and SetUpdate(true) keep this working while the time scale is zero.
    /// </summary>
    private IEnumerator MoveIAPButtons(bool show)
    {
        if (show)
        {
            for (int i = 0; i < IAPBuyButtons.Count; i++)
            {
                if (i != 0)
                    yield return new WaitForSecondsRealtime(0.2f);
                IAPBuyButtons[i].transform.DOMoveX(TweenEndPos.position.x, 1f).SetUpdate(true);
            }
        }
        else
        {
            for (int i = IAPBuyButtons.Count - 1; i > -1; i--)
            {
                if (i != IAPBuyButtons.Count - 1)
                    yield return new WaitForSecondsRealtime(0.2f);
                IAPBuyButtons[i].transform.DOMoveX(TweenStartPos.position.x, 1f).SetUpdate(true);
            }
        }
    }


    // Update is called once per frame
    public void Update()
    {
        // This check stays on until the spin button has been enabled after a flip. While the
        // active wheel has no spins left, the button is kept off and the check keeps running.
        if (isSpinButtonInteracableUpdate)
        {
            if (((CurrentMode == WheelMode.Free) && (FreeWheelScript.SpinCount > 0)) || ((CurrentMode == WheelMode.IAP) && (IAPWheelScript.SpinCount > 0)))
            {
                if (isSpinButtonInteracable && !SpinBtn.Interactable)
                {
                    SpinBtn.Interactable = true;
                    isSpinButtonInteracableUpdate = false;
                }
                else if (!isSpinButtonInteracable && SpinBtn.Interactable)
                {
                    SpinBtn.Interactable = false;
                }
            }
            else
            {
                SpinBtn.Interactable = false;

            }

        }

        if (FlipWheel)
        {
            if (frontrotation)
            {
                // On the first flip frame, the front wheel starts turning edge-on. Because this
                // tween is created in the same frame, the IsPlaying check below sees it running.
                front = frontWheel.transform.DORotate(new Vector3(0f, -90f, frontWheel.transform.eulerAngles.z), 0.75f).SetUpdate(true);
                frontrotation = false;
                isSpinButtonInteracableUpdate = true;
            }

            // Once the front tween ends, the wheels swap visibility, and nextRotation stops this
            // swap from running again.
            if (!backrotation && !nextRotation && !front.IsPlaying())
            {
                backrotation = true;
                nextRotation = true;
                frontWheel.SetActive(false);
                backWheel.SetActive(true);
            }

            if (backrotation)
            {
                // The back tween starts in the same frame as the swap, turning the new wheel from
                // -90 to 0 on Y.
                back = backWheel.transform.DORotate(new Vector3(0f, 0f, backWheel.transform.eulerAngles.z), 0.75f).SetUpdate(true);
                backrotation = false;
            }

            // The flip ends only after the back tween has stopped. Only then are the wheel button
            // and the spin button flag released.
            if (!frontrotation && !backrotation && nextRotation && back != null)
            {
                if (!back.IsPlaying())
                {
                    FlipWheel = false;
                    ChangeWheelBtn.Interactable = true;
                    isSpinButtonInteracable = true;
                }
            }
        }
    }

    public void ResetWheelOnExit()
    {
        // Forcing IAP makes the next call switch to Free without animation. Leaving the screen
        // therefore always resets to the daily wheel, whatever mode was showing.
        CurrentMode = WheelMode.IAP;
        OnChangeSpinType(false);
    }

    public void OnChangeWheelButtonClicked()
    {
        // This only records an analytics event, labelled by the mode at click time, and it is
        // skipped in the editor.
        if (!Application.isEditor)
        {
            if (CurrentMode == WheelMode.IAP)
            {
                AnalyticsManager.CreateEvent("SpinWheel Changed", " Premium spins");
            }
            else
            {
                AnalyticsManager.CreateEvent("SpinWheel Changed", " Daily Spins");
            }
        }
    }

}
