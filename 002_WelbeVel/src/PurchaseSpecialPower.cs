/*
 * Lets a button buy a special power with account currency, and separately rewards watching a video
 * ad. On click, a successful purchase adds PowerUpAmount to the chosen power, then notifies
 * listeners and saves the account. While the object is enabled, a video icon is shown. Each frame
 * in which CheckInVideoIconArea is true raises a shared counter. Every sixth such frame starts an
 * ad and registers a callback that grants one each of three powers.
 */
using UnityEngine;
using WelbeVel.UI;
using UnityEngine.UI;
using WelbeVel.Utility;

[RequireComponent(typeof(UIButton))]
public class PurchaseSpecialPower : MonoBehaviour
{
    public SpecialType SpecialType;
    public int Price;
    public Text PriceText;
    protected UIButton UIButton;

    public int PowerUpAmount = 1; //set to 2 for "repair 10% more"
    public CurrencyType currencyType = CurrencyType.SoftCurrency;

    protected void Awake()
    {
        this.UIButton = GetComponent<UIButton>();
        this.UIButton.onClick.AddListener(OnClick);

        if (PriceText != null)
            PriceText.text = UtilityFunctions.ConvertToMoney(Price);
	}

    protected void OnClick()
    {
        // A false result from PurchaseItem leaves the account untouched.
        if (Account.Instance.PurchaseItem(Price, currencyType))
        {
			Account.Instance.SpecialPowerAmounts[SpecialType] += PowerUpAmount;

			Account.Instance.AccountChanged();
			Account.Instance.Save();
		}
    }


    // 视频试看按钮显示与消失
    private void OnEnable()
    {
        Debug.Log("+++ Power.OnEnable");
        Adunion4Unity.Instance.ShowVideoIcon("powerups_icon");
    }
    
    private void OnDisable()
    {
        Adunion4Unity.Instance.HiddenVideoIcon();
    }

    private void Update()
    {
        if (Adunion4Unity.Instance.CheckInVideoIconArea())
        {
            AdVedioCallBack.powerTimes++;
            Debug.Log("+++ times:" + AdVedioCallBack.powerTimes);
            // After the increment, counts of 6, 12 and so on trigger the ad; resetting to 0 makes
            // the next trigger need six more frames.
            if (AdVedioCallBack.powerTimes % 6 == 0)
            {
                Debug.Log("+++ times=========>" + AdVedioCallBack.powerTimes);
                AdVedioCallBack.powerTimes = 0;
                Adunion4Unity.Instance.ShowVideoAd("18");
                AdVedioCallBack.Instance.SetCallback(VideoCallback_Powerups);
            }
        }
    }


    /**
     * 视频观看完成后
     */
    public void VideoCallback_Powerups()
    {
        // The ad reward ignores this button's SpecialType and PowerUpAmount and always grants the
        // same three powers.
        Account.Instance.SpecialPowerAmounts[SpecialType.Airstrike] += 1;
        Account.Instance.SpecialPowerAmounts[SpecialType.Repair] += 1;
        Account.Instance.SpecialPowerAmounts[SpecialType.Flamethrower] += 1;
        Account.Instance.AccountChanged();
        Account.Instance.Save();
        Adunion4Unity.Instance.Toast("You got +1 Flamethrower\n+1 Repair Tool \n+1 Airstrike");
    }
}
