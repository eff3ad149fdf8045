using System;
using System.Collections.Generic;

/// <summary>
/// What the player has made of one tank: whether it is unlocked, what it wears and its upgrade
/// levels. Saved as XML under "&lt;ShipID&gt;_Stats".
/// </summary>
[Serializable]
public class ShipStats
{
	[Serializable]
	public class Upgrade
	{
		public UpgradeSlotType SlotType;
		public int Level;
	}

	public bool Unlocked;
	public string SkinId;
	public string FlagId;
	public string SpecialGunId;
	public List<Upgrade> Upgrades = new List<Upgrade>();

	/// <summary>
	/// The upgrade of that slot; null when it has none.
	/// </summary>
	public Upgrade GetUpgrade(UpgradeSlotType slotType)
	{
		return Upgrades.Find(u => u.SlotType == slotType);
	}
}
