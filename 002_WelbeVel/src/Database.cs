using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's fixed data: the characters that speak in dialogues, the tanks, guns, projectiles,
/// flags, commanders and missions.
/// </summary>
public class Database : WelbeVel.Singleton<Database>
{
	[Serializable]
	public class DialogueCharacter
	{
		public DialogueCharacterID ID;
		public string Name;
		public Sprite Sprite;
	}

	/// <summary>
	/// A ship that can be spawned by its ID.
	/// </summary>
	[Serializable]
	public class Ship
	{
		public string ID;
		public ShipObject Prefab;
	}

	/// <summary>
	/// A tank the player can drive; only shop items are offered in the garage.
	/// </summary>
	[Serializable]
	public class Tank : Ship
	{
		public bool ShopItem;
	}

	[Serializable]
	public class Gun
	{
		public string ID;
		public GameObject Prefab;
	}

	[Serializable]
	public class ProjectileData
	{
		/// <summary>Seconds between shots.</summary>
		public float FireRate = 1f;
		public AudioClip[] FireSounds = new AudioClip[0];
	}

	[Serializable]
	public class Projectile
	{
		public ProjectileType Type;
		/// <summary>The projectile prefab that guns fire.</summary>
		public GameObject Shell;
		public ProjectileData ProjectileData;
	}

	[Serializable]
	public class Flag
	{
		public string ID;
		public Texture2D Texture;
		/// <summary>Made from Texture by InitFlag when not set.</summary>
		public Sprite Icon;
	}

	public List<DialogueCharacter> DialogueCharacters = new List<DialogueCharacter>();
	public List<Tank> Tanks = new List<Tank>();
	public List<Gun> Guns = new List<Gun>();
	public List<SpecialGun> SpecialGuns = new List<SpecialGun>();
	public List<Projectile> Projectiles = new List<Projectile>();
	public List<Flag> Flags = new List<Flag>();
	public List<CommanderDataObject> Commanders = new List<CommanderDataObject>();
	public List<MissionDataObject> Missions = new List<MissionDataObject>();

	/// <summary>
	/// Returns null for a character that has no entry.
	/// </summary>
	public DialogueCharacter GetDialogueCharacter(DialogueCharacterID id)
	{
		return DialogueCharacters.Find(c => c.ID == id);
	}

	/// <summary>
	/// The mission of that level; levels count from 1.
	/// </summary>
	public MissionDataObject GetMission(int level)
	{
		return Missions[level - 1];
	}

	/// <summary>
	/// The data of the tank at that index of Tanks.
	/// </summary>
	public PlayerShipData GetTankData(int index)
	{
		return (PlayerShipData)Tanks[index].Prefab.ShipData;
	}

	/// <summary>
	/// Returns null for a gun that has no entry.
	/// </summary>
	public Gun GetGun(string id)
	{
		return Guns.Find(g => g.ID == id);
	}

	/// <summary>
	/// Returns null for a projectile that has no entry.
	/// </summary>
	public Projectile GetProjectile(ProjectileType type)
	{
		return Projectiles.Find(p => p.Type == type);
	}

	/// <summary>
	/// Returns null for a flag that has no entry.
	/// </summary>
	public Flag GetFlag(string id)
	{
		return Flags.Find(f => f.ID == id);
	}

	/// <summary>
	/// Gives each flag without an icon one made from its texture.
	/// </summary>
	public void InitFlag(List<Flag> flags)
	{
		foreach(Flag flag in flags)
		{
			if(flag.Icon == null)
			{
				flag.Icon = Sprite.Create(flag.Texture, new Rect(0, 0, flag.Texture.width, flag.Texture.height), new Vector2(0.5f, 0.5f));
			}
		}
	}
}
