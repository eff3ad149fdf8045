/*
 * Shows the end-of-wave screen in endless mode and fills its reward bars from wave stats and the
 * current ship's reward multiplier. OnEnable picks the stats by FailType, calls SetEndScreenResult
 * to lay out the bars and then pauses time. A completed wave credits its reward at once; other
 * fail types credit it only after a rewarded video. A separate repair video raises a repair
 * special, and OnAccountChanged keeps the currency labels current while the screen is enabled.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

using WelbeVel;
using WelbeVel.UI;
using WelbeVel.Analytics;

public class EndlessFinishUI : MissionFinishUI
{
	/// <summary>
	/// Set in OnEnable: the current wave for Complete and the running totals for other fail types
	/// except Angels, which leaves it as it was.
	/// </summary>
	private EndlessManager.WaveStats stats;

	public UIButton RepairVideo;
	public GameObject RepairPulse;

	public MissionFinishUI.StatsBar SpecialWeaponShopCurrency;

    void OnEnable()
    {
        // Paired with the unsubscribe in OnDisable, so a hidden screen gets no account callbacks.
        Account.Instance.OnChanged += OnAccountChanged;

		if (RewardVideo != null)
		{
			RewardVideo.Interactable = true;
		}

		if (RepairVideo != null)
		{
			RepairVideo.Interactable = true;
			// The screen opens once a wave: one listener, so one press asks for one video.
			RepairVideo.onClick.RemoveListener(OnRepairClick);
			RepairVideo.onClick.AddListener(OnRepairClick);
			RepairPulse.SetActive(true);
		}

        if (CurrentEpisodeText != null)
         { 
             CurrentEpisodeText.text = EndlessManager.Instance.CurrentWave.ToString();
         }

        switch(FailType)
        {
            case eFailType.Complete:
                stats = EndlessManager.Instance.CurrentWaveStats;

                SpecialWeaponShopCurrency.CashText.text = Account.Instance.SoftCurrency.ToString();
                SpecialWeaponShopCurrency.GoldText.text = Account.Instance.HardCurrency.ToString();

                // Only a completed wave resets the player here; failure paths instead load the
                // repair cost from GameStats.
                EndlessManager.Instance.ResetPlayer();
                break;
            case eFailType.Angels:
                break;
            default:
                stats = EndlessManager.Instance.TotalWaveStats;
                _repairCost = GameStats.Instance.DamageCost;
                break;
        }

        _unitsDestroyed = stats.KillRewards;
        _itemDropsMoney = Mathf.RoundToInt(stats.ItemDropsSoft);
        _itemDropsGold = Mathf.RoundToInt(stats.ItemDropsHard);

        CurrentCurrency.CashText.text = Account.Instance.SoftCurrency.ToString();
        CurrentCurrency.GoldText.text = Account.Instance.HardCurrency.ToString();

        SetEndScreenResult();
		// Pauses gameplay while the screen is up; this runs after SetEndScreenResult has set the
		// bars.
		Time.timeScale = 0f;

		LoadInScenes.Instance.ShowAdvertisement = false;
    }

    void OnDisable()
    {
        Account.Instance.OnChanged -= OnAccountChanged;
    }

    /// <summary>
    /// Keeps both balance labels in step with the account; the weapon-shop pair is updated only for
    /// a completed wave.
    /// </summary>
    protected void OnAccountChanged()
    {
        if (FailType == eFailType.Complete)
        {
            SpecialWeaponShopCurrency.CashText.text = Account.Instance.SoftCurrency.ToString();
            SpecialWeaponShopCurrency.GoldText.text = Account.Instance.HardCurrency.ToString();
        }

        CurrentCurrency.CashText.text = Account.Instance.SoftCurrency.ToString();
        CurrentCurrency.GoldText.text = Account.Instance.HardCurrency.ToString();
    }

	protected override void SetEndScreenResult()
	{
        Adunion4Unity.Instance.ShowFullScreenAd("12");

        PlayerShipData shipData = null;

		switch (FailType)
		{
			default:
                CurrentCurrency.CashText.text = Account.Instance.SoftCurrency.ToString();
                CurrentCurrency.GoldText.text = Account.Instance.HardCurrency.ToString();

				// Kill rewards are folded into soft here, so the bonus and total below already
				// count them.
				int soft = stats.WaveRewardsSoft + stats.KillRewards;
				int hard = stats.WaveRewardsHard;
				if (shipData == null)
				{
					shipData = Database.Instance.GetTankData(Account.Instance.CurrentShipIndex);
				}

                //We need to offset the bonus with whats already added in "stats.WaveRewardsSoft"
				softBonus = (int)((soft * shipData.RewardMultiplier) - soft);
				// The cast truncates: with a 1.25 multiplier, soft 7 gives 8.75 - 7 = 1.75, so a
				// bonus of 1.
				hardBonus = (int)((hard * shipData.RewardMultiplier) - hard);

				// The float argument steps 0, Speed, Speed*2 and on, one step per bar in display
				// order; only the repair bar passes true.
				SetBarStats(MissionRewardBar, 0f, soft, hard);
				SetBarStats(GoldenShipBonus, Speed, softBonus, hardBonus);
  
				SetBarStats(UnitsDestroyedBar, Speed*2, _unitsDestroyed, 0);
				SetBarStats(ItemDropsBar, Speed*3, _itemDropsMoney, _itemDropsGold);
				SetBarStats(RepairBar, Speed*4, _repairCost, 0, true);
	
				// The reward holds the kills already. For example, 100 reward + 50 bonus + 20 drops
				// - 30 repair = 140 soft.
				int totalSoft = soft + softBonus + _itemDropsMoney - _repairCost;
				int totalHard = hard + hardBonus + _itemDropsGold;

				SetBarStats(TotalBar, Speed*5, totalSoft, totalHard);

				break;
			case eFailType.Angels:
				break;
			case eFailType.Complete:
				// A completed wave credits the account with the base reward right away; the bonus
				// is shown but not added. The labels get the balance from before the credit, then
				// PulseEffect receives the new totals.
				soft = stats.WaveRewardsSoft + stats.KillRewards;
				hard = stats.WaveRewardsHard;

				if(shipData == null)
				{
					shipData = Database.Instance.GetTankData(Account.Instance.CurrentShipIndex);
				}

				softBonus = (int)((soft * shipData.RewardMultiplier) - soft);
				hardBonus = (int)((hard * shipData.RewardMultiplier) - hard);

				SetBarStats(MissionRewardBar, 0f, soft, hard);
				SetBarStats(GoldenShipBonus, Speed, softBonus, hardBonus);
				SetBarStats(TotalBar, Speed * 2, soft, hard);

                CurrentCurrency.CashText.text = SpecialWeaponShopCurrency.CashText.text = Account.Instance.SoftCurrency.ToString();

                CurrentCurrency.GoldText.text = SpecialWeaponShopCurrency.GoldText.text = Account.Instance.HardCurrency.ToString();

				Account.Instance.SoftCurrency += soft;
				Account.Instance.HardCurrency += hard;
			    PulseEffect(CurrentCurrency, Account.Instance.SoftCurrency, Account.Instance.HardCurrency, Speed * 3);                   
				break;			
		}
        // Runs for every fail type, Angels included.
        Account.Instance.SaveSpecials();
	}

	/// <summary>
	/// After a rewarded video on a failed wave, the base reward is credited once and the reward bar
	/// shows it doubled; the button is then disabled until OnEnable runs again.
	/// </summary>
	protected override void RewardVideoComplete()
	{
		switch (FailType)
		{
			case eFailType.Complete:
				break;
			case eFailType.Angels:
				break;
			default:
                SpecialWeaponShopCurrency.CashText.text = CurrentCurrency.CashText.text = Account.Instance.SoftCurrency.ToString();
                SpecialWeaponShopCurrency.GoldText.text = CurrentCurrency.GoldText.text = Account.Instance.HardCurrency.ToString();

                int soft = stats.WaveRewardsSoft + stats.KillRewards;
				int hard = stats.WaveRewardsHard;

				Account.Instance.HardCurrency += hard;
				Account.Instance.SoftCurrency += soft;
				
				SetBarStats(MissionRewardBar, 0.2f, soft*2, hard*2);
				SetBarStats(TotalBar, Speed, soft, hard);

				PulseEffect(CurrentCurrency, Account.Instance.SoftCurrency, Account.Instance.HardCurrency, Speed * 2);            

				RewardVideo.Interactable = false;
				
				AnalyticsManager.CreateEvent("VideoRewards", "Double Reward after Wave");
				break;
		}
	}

	protected void OnRepairClick()
	{
        Debug.Log("+++ Video==============> 2");

        VideoAdHandler.Instance.ShowRewardVideo(RepairVideoComplete);
	}

	/// <summary>
	/// Raises one repair special and disables the button and its pulse; OnEnable turns both back on
	/// the next time the screen opens.
	/// </summary>
	protected void RepairVideoComplete()
	{
		EventManager.SpecialUsed(SpecialType.Repair, 1);

		RepairVideo.Interactable = false;
		RepairPulse.SetActive(false);
	}
}
