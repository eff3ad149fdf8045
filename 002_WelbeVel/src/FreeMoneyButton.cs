/*
 * Turns a button into a rewarded-video offer: pressing it requests a video and registers
 * AddFreeMoney as the callback, which adds Amount to hard currency. Awake also relabels nearby
 * texts and hides the listed objects under the grandparent.
 */
using UnityEngine;
using UnityEngine.UI;
using WelbeVel;
using WelbeVel.UI;
using WelbeVel.Analytics;
using DG.Tweening;


[RequireComponent(typeof(UIButton))]
public class FreeMoneyButton : MonoBehaviour
{
	public CurrencyType Type;
	protected UIButton _button;
	public int Amount = 5;

	protected void Awake()
	{
		_button = GetComponent<UIButton>();
		_button.onClick.AddListener(Onclick);

        foreach(var comp in gameObject.GetComponentsInChildren<Transform>())
        {
            if(comp.name == "FreeMoney")
            {
                comp.GetComponent<Text>().text = "ADS +5";
            }
            Adunion4Unity.Instance.LogComponetsName(comp.gameObject);
        }

        // Enumerating a Transform yields its direct children, so this walks the button's siblings,
        // itself included; the cast is needed because the items come out as object.
        foreach(var comp in transform.parent.transform)
        {
            Debug.Log("+++ parents child=====>" + ((Transform)comp).name);
            if(((Transform)comp).name == "MoregamesBTN")
            {
                ((Transform)comp).GetComponentInChildren<Text>().text = "ADS+1000";
            }
        }

        var disableComponents = new string[] { "AchievementsBTN",
        "GooglePlayService",
        "HouseAd",
        "RateUs"};

        Adunion4Unity.Instance.HideChildeByName(transform.parent.parent.gameObject,disableComponents);
	}

	protected void Onclick()
	{
        Debug.Log("+++ Video==============> 3");

		Adunion4Unity.Instance.ShowVideoAd("18");
        // AddFreeMoney runs through this callback object, not from this method.
        AdVedioCallBack.Instance.SetCallback(AddFreeMoney);
	}

	protected void AddFreeMoney()
	{
		if (Account.Instance != null)
		{
			FeedBackInfo fbInfo = new FeedBackInfo();
			switch (Type)
			{
				case CurrencyType.HardCurrency:
					Account.Instance.HardCurrency += Amount;
                    Adunion4Unity.Instance.Toast("You got 5 golds from video");
					break;
				// Soft currency credits nothing, but the analytics event below still fires for any
				// type.
				case CurrencyType.SoftCurrency:
					break;
				default:
					break;
			}
		}

		AnalyticsManager.CreateEvent("VideoRewards", "Free Gold");
	}
    /// <summary>
    /// Resets Amount to 5 each time the button is enabled, overriding any Inspector value.
    /// </summary>
    protected void OnEnable()
	{
        Amount = 5;
	}
}
