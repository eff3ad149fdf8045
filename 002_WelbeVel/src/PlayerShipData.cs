using System;
using System.Collections.Generic;

/// <summary>
/// The data of a tank the player can drive: its price and how it is unlocked, its skins, the range
/// each stat spans over the upgrade levels (0 to 1) and how much a commander's bonus adds to it.
/// </summary>
public class PlayerShipData : ShipDataObject
{
	[Serializable]
	public class GunModifier
	{
		public SlotType SlotType;
		public float Damage = 1f;
	}

	public int SoftCurrency;
	public int HardCurrency;
	/// <summary>Only bought with real money.</summary>
	public bool IAPOnly;
	/// <summary>Only won as a daily reward.</summary>
	public bool DailyRewards;
	/// <summary>Mission rewards are multiplied by this.</summary>
	public float RewardMultiplier = 1f;
	public Skin[] Skins = new Skin[0];
	/// <summary>Where the garage camera shows the tank.</summary>
	public ShopCameraSettings ShopCameraSettings = new ShopCameraSettings();

	public float SpeedLvlMin;
	public float SpeedLvlMax;
	public float ArmorLvlMin;
	public float ArmorLvlMax;
	public float PrimaryGunLvlMin;
	public float PrimaryGunLvlMax;
	public float AutomaticGunLvlMin;
	public float AutomaticGunLvlMax;

	public float CommanderSpeed;
	public float CommanderArmor;
	public float CommanderPrimaryDamage;
	public float CommanderAutomaticDamage;

	public List<GunModifier> GunModifiers = new List<GunModifier>();

	/// <summary>
	/// The modifiers of that slot; null when it has none.
	/// </summary>
	public GunModifier GetGunModifiers(SlotType slot)
	{
		return GunModifiers.Find(m => m.SlotType == slot);
	}
}
