using System;
using WelbeVel.Utility;

/// <summary>
/// A special weapon that can be bought and mounted on a tank: its shop entry and its firing times.
/// </summary>
[Serializable]
public class SpecialGun : Database.Gun
{
	public string Name;
	public string Description;
	public int Price;
	public CurrencyType CurrencyType;
	public SpriteReference Sprite;
	/// <summary>Seconds the weapon fires once used.</summary>
	public float Duration;
	/// <summary>Seconds before it can be used again.</summary>
	public float CoolDown;
	/// <summary>Shots a second.</summary>
	public float FireRate = 1f;
	/// <summary>The damage bar in the shop, 0 to 1.</summary>
	public float DamageUI;
	/// <summary>The fire rate bar in the shop, 0 to 1.</summary>
	public float FireRateUI;

	/// <summary>
	/// The seconds between two shots.
	/// </summary>
	public float CalculateFireRate()
	{
		return 1f / FireRate;
	}
}
