using System;
using UnityEngine;

/// <summary>
/// The player's wallet and settings, saved in SecurePlayerPrefs. OnChanged is raised after every
/// change, so counters can follow the wallet.
/// </summary>
public class Account : WelbeVel.Singleton<Account>
{
	public event Action OnChanged;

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

	public void AccountChanged()
	{
		if(OnChanged != null)
		{
			OnChanged();
		}
	}
}
