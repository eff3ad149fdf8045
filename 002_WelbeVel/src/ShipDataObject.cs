using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The data of a ship: its name and flag for the UI and its gun slots.
/// </summary>
public class ShipDataObject : ScriptableObject
{
	[Serializable]
	public class GunSlot
	{
		public SlotType SlotType;
		/// <summary>Whether the player aims this slot; the others fire on their own.</summary>
		public bool Controllable;
		/// <summary>The guns of the slot by upgrade level, lowest first (ids in Database.Guns).</summary>
		public string[] UpgradeGunNames = new string[0];
	}

	public string UIFriendlyName;
	public Sprite UIFlag;
	public List<GunSlot> GunSlots = new List<GunSlot>();
}
