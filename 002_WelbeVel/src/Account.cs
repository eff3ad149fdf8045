using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's wallet and settings, saved in SecurePlayerPrefs. OnChanged is raised after every
/// change, so counters can follow the wallet.
/// </summary>
public class Account : WelbeVel.Singleton<Account>
{
	public event Action OnChanged;

	/// <summary>
	/// The special powers held, one entry for every SpecialType; kept by SaveSpecials.
	/// </summary>
	public Dictionary<SpecialType, int> SpecialPowerAmounts = new Dictionary<SpecialType, int>();

	/// <summary>
	/// While set, SaveSpecials (and so Save) keeps nothing, as when powers are only lent for a tutorial.
	/// </summary>
	public bool IgnoreSave { get; set; }

	/// <summary>
	/// The chosen tank, an index into Database.Tanks; kept by SaveShipIndex.
	/// </summary>
	public int CurrentShipIndex { get; set; }

	protected override void Ini()
	{
		foreach(SpecialType type in Enum.GetValues(typeof(SpecialType)))
		{
			SpecialPowerAmounts[type] = SecurePlayerPrefs.GetInt("Special_" + type, 0);
		}
		CurrentShipIndex = SecurePlayerPrefs.GetInt("CurrentShipIndex", 0);
	}

	public int SoftCurrency
	{
		get { return SecurePlayerPrefs.GetInt("SoftCurrency", 0); }
		set
		{
			SecurePlayerPrefs.SetInt("SoftCurrency", value);
			AccountChanged();
		}
	}

	public int HardCurrency
	{
		get { return SecurePlayerPrefs.GetInt("HardCurrency", 0); }
		set
		{
			SecurePlayerPrefs.SetInt("HardCurrency", value);
			AccountChanged();
		}
	}

	/// <summary>
	/// False once the player has bought something, which turns off the ads shown between loads.
	/// </summary>
	public bool CanShowAd
	{
		get { return SecurePlayerPrefs.GetInt("CanShowAd", 1) == 1; }
		set { SecurePlayerPrefs.SetInt("CanShowAd", value ? 1 : 0); }
	}

	/// <summary>
	/// The chosen commander, an index into Database.Commanders.
	/// </summary>
	public int CurrentCommandorIndex
	{
		get { return SecurePlayerPrefs.GetInt("CurrentCommandorIndex", 0); }
		set
		{
			SecurePlayerPrefs.SetInt("CurrentCommandorIndex", value);
			AccountChanged();
		}
	}

	/// <summary>
	/// Whether the player owns the commander at that index.
	/// </summary>
	public bool ContainsCommandor(int index)
	{
		return SecurePlayerPrefs.GetInt("Commandor_" + index, 0) == 1;
	}

	public void UnlockCommandor(int index)
	{
		SecurePlayerPrefs.SetInt("Commandor_" + index, 1);
		AccountChanged();
	}

	public ThrottleType MovementControls
	{
		get { return (ThrottleType)SecurePlayerPrefs.GetInt("MovementControls", 0); }
		set { SecurePlayerPrefs.SetInt("MovementControls", (int)value); }
	}

	public ControlType RotateControls
	{
		get { return (ControlType)SecurePlayerPrefs.GetInt("RotateControls", 0); }
		set { SecurePlayerPrefs.SetInt("RotateControls", (int)value); }
	}

	/// <summary>
	/// The controls settings are asked for and changed through EventManager, and kept here.
	/// </summary>
	void OnEnable()
	{
		EventManager.OnRequestRotateControlSetup += SendRotateControls;
		EventManager.OnMovementControlSetup += SendMovementControls;
		EventManager.OnRotateControlSetupChanged += SetRotateControls;
		EventManager.OnMovementSetupChanged += SetMovementControls;
	}

	void OnDisable()
	{
		EventManager.OnRequestRotateControlSetup -= SendRotateControls;
		EventManager.OnMovementControlSetup -= SendMovementControls;
		EventManager.OnRotateControlSetupChanged -= SetRotateControls;
		EventManager.OnMovementSetupChanged -= SetMovementControls;
	}

	void SendRotateControls(Action<int> callback)
	{
		callback((int)RotateControls);
	}

	void SendMovementControls(Action<int> callback)
	{
		callback((int)MovementControls);
	}

	/// <summary>
	/// Camera modes that are not a ControlType, such as the tutorial's FollowPlayerLock, leave the
	/// player's setting as it is.
	/// </summary>
	void SetRotateControls(int controls)
	{
		if(Enum.IsDefined(typeof(ControlType), controls))
		{
			RotateControls = (ControlType)controls;
		}
	}

	void SetMovementControls(int controls)
	{
		MovementControls = (ThrottleType)controls;
	}

	public bool AutoAim
	{
		get { return SecurePlayerPrefs.GetInt("AutoAim", 1) == 1; }
		set { SecurePlayerPrefs.SetInt("AutoAim", value ? 1 : 0); }
	}

	/// <summary>
	/// How many times a special offer has been shown.
	/// </summary>
	public int SpecialOfferShownCounter
	{
		get { return SecurePlayerPrefs.GetInt("SpecialOfferShownCounter", 0); }
		set { SecurePlayerPrefs.SetInt("SpecialOfferShownCounter", value); }
	}

	/// <summary>
	/// Spends cost in that currency when the player has that much; false, spending nothing, otherwise.
	/// </summary>
	public bool PurchaseItem(int cost, CurrencyType currencyType)
	{
		if(currencyType == CurrencyType.HardCurrency)
		{
			if(HardCurrency < cost)
			{
				return false;
			}
			HardCurrency -= cost;
		}
		else
		{
			if(SoftCurrency < cost)
			{
				return false;
			}
			SoftCurrency -= cost;
		}
		return true;
	}

	public void SaveSpecials()
	{
		if(IgnoreSave)
		{
			return;
		}
		foreach(KeyValuePair<SpecialType, int> pair in SpecialPowerAmounts)
		{
			SecurePlayerPrefs.SetInt("Special_" + pair.Key, pair.Value);
		}
	}

	public void SaveShipIndex()
	{
		SecurePlayerPrefs.SetInt("CurrentShipIndex", CurrentShipIndex);
	}

	/// <summary>
	/// Keeps what is not saved as it changes: the special powers and the chosen tank.
	/// </summary>
	public void Save()
	{
		SaveSpecials();
		SaveShipIndex();
	}

	/// <summary>
	/// Quitting keeps the account, unless IgnoreSave is set.
	/// </summary>
	void OnApplicationQuit()
	{
		Save();
	}

	public void AccountChanged()
	{
		if(OnChanged != null)
		{
			OnChanged();
		}
	}
}
