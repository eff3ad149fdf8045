/*
 * Configures and runs the player's ship on top of PlayerShip. Start picks the commander and ship
 * from the Account indexes in the Database singleton, spawns the ship, then derives speed and
 * armour from upgrade levels and commander values. The overrides give the base class guns,
 * projectiles, sounds, damage and layer for each slot, and the damage and stat values use the same
 * upgrade-plus-commander formula. EventManager events bring in pickups, requests for the player
 * transform and requests for special-weapon damage; the handlers are attached in OnEnable and
 * detached in OnDisable. Static fields expose the last started player object and its first gun to
 * other code.
 */
using UnityEngine;
using System.Collections;
using BehaviorDesigner;
using BehaviorDesigner.Runtime;
using EVP;
using WelbeVel;
using WelbeVel.Utility;

public class Player : PlayerShip
{
	[Header("Sounds")]
	public AudioClip MainFire;
	public AudioClip AutoFire;

	/// <summary>
	/// SetShipStats and GetGunValues read this value. Start assigns it before it calls SpawnShip
	/// and SetShipStats.
	/// </summary>
	protected CommanderDataObject commanderData;

	public VehicleController Controller; //EVP Vehicle Controller Script

	private float lastSpeed;
	private GameObject flag;
	public GameObject currentGun;
	/// <summary>
	/// Static, so with several Player instances the one whose Start ran last wins. Both fields stay
	/// null until some Start has run.
	/// </summary>
	private static GameObject barrelObject;
	private static GameObject playerObject;

	[Header("Player Damage Testing")]
	public float DamageMainGunsA1 = 50f;
	public float DamageMainGunsA2 = 25f;
	public float DamageSideGunsB = 0.1f;
	public float DamageSideGunsC = 0.1f;
	public float DamageSideGunsD = 0.1f;

	public float FireRateMainGunsA1 = 1.1f;
	public float FireRateMainGunsA2 = 0.5f;
	public float FireRateSideGunsB= 400f;
	public float FireRateSideGunsC = 250;
	public float FireRateSideGunsD = 100f;

	public PlayerShipData PlayerShipData { get; protected set; }

	protected override void InitializeShip(ShipObject obj)
	{
		// The cast runs before base.InitializeShip. A ShipData that is not a PlayerShipData throws
		// here, while a null one only leads to the error logged below.
		PlayerShipData = (PlayerShipData)obj.ShipData;

		base.InitializeShip(obj);

		if (PlayerShipData == null)
		{
			Debug.LogError("Player " + ShipID + " ship does not have PlayerShipData:");
		}

		foreach (var sf in GetComponents<SpecialFireable>())
		{
			// Each special weapon is initialised with the primary damage for a factor of 0, which
			// is the same value the torpedo damage request returns.
			sf.InitializeSpecial(setVehicleStats.GetPrimaryDamage(0.0f));
		}

		// The flag is captured here and again inside SpawnFlag. ResetFlag needs flag to be set,
		// because FlagReset calls SetActive on it.
		if (flagSpawner != null && flagSpawner.flag != null)
		{
			flag = flagSpawner.flag.gameObject;
		}
		SpawnFlag();
		ResetFlag();	
		SetSpecialGun(ShipStats.SpecialGunId);
	}

	protected override void SpawnFlag()
	{           
		base.SpawnFlag ();
		if(flagSpawner != null && flagSpawner.flag != null)
		{
			flag = flagSpawner.flag.gameObject;
		}
	}

	protected override void OnEnable()
	{
		base.OnEnable();

		EventManager.OnPickup += EventManager_OnPickup;
		EventManager.OnRequestPlayer += EventManager_OnRequestPlayer;
		EventManager.OnRequestSpecialDamage += EventManager_OnRequestSpecialDamage;
	}

	protected override void OnDisable()
    {
        base.OnDisable();

        EventManager.OnPickup -= EventManager_OnPickup;
        EventManager.OnRequestPlayer -= EventManager_OnRequestPlayer;
        EventManager.OnRequestSpecialDamage -= EventManager_OnRequestSpecialDamage;
    }

    protected override void Start()
    {
        base.Start();

        SetupPlayerForAI();
        // Both indexes come from the Account singleton and must be valid positions in the Database
        // lists.
        commanderData = Singleton<Database>.Instance.Commanders[Singleton<Account>.Instance.CurrentCommandorIndex];
        SpawnShip(Singleton<Database>.Instance.Tanks[Singleton<Account>.Instance.CurrentShipIndex].ID);
        SetShipStats();

        Controller = GetComponent<VehicleController> ();
		playerObject = gameObject;
		// Expects the Fireable to have at least one gun. Guns[0] also becomes the static barrel
		// object.
		currentGun = GetComponent<Fireable> ().Guns [0].gameObject;
		barrelObject = currentGun;
    }

	protected override void FixedUpdate()
	{
		base.FixedUpdate();

	    if (Controller.speed != lastSpeed)
	    {
	        // Normalises the controller's speed. Reverse speeds are divided by maxSpeedReverse and
	        // forward speeds by maxSpeedForward, so reversing gives a negative fraction. Example:
	        // speed -5 with maxSpeedReverse 10 sends -0.5, and speed 15 with maxSpeedForward 30
	        // sends 0.5. The event fires only when the speed differs from the last step's value.
	        EventManager.PlayerSpeedChanged(Controller.speed <= 0 ? Controller.speed / Controller.maxSpeedReverse : Controller.speed / Controller.maxSpeedForward);
	        lastSpeed = Controller.speed;
	    }        
	}

	public void ResetSpeed()
	{
		currentSpeed = 0.0f;
	}

	public void ResetFlag()
	{
		// The coroutine is started by name, so renaming FlagReset means it is no longer found.
		StartCoroutine ("FlagReset");
	}

	IEnumerator FlagReset()
	{
		// Hides the flag and shows it again after three end-of-frame waits, so it stays off for
		// three rendered frames.
		flag.SetActive (false);
		yield return new WaitForEndOfFrame ();
		yield return new WaitForEndOfFrame ();
		yield return new WaitForEndOfFrame ();
		flag.SetActive (true);
	}

	protected float GetCalcUpgrade(UpgradeSlotType slotType)
	{
		// Maps the upgrade level onto 0..1 for Mathf.Lerp: level 0 gives 0 and level 5 gives 1.
		// Because Lerp clamps t, any level above 5 acts like 5.
		return ShipStats.GetUpgrade(slotType).Level / 5.0f;
	}

	public void SetShipStats()
	{
		if (ShipStats != null)
		{
			var calc = GetCalcUpgrade(UpgradeSlotType.Speed);
			// The upgrade level picks a point between the data's min and max, the commander term
			// is added, and the sum is clamped to 0..1. Example: min 0.2, max 0.8 and level 3
			// (0.6) give 0.56; adding CommanderSpeed 0.1 times a commander Speed of 2 gives 0.76.
			Speed = Mathf.Clamp01(Mathf.Lerp(PlayerShipData.SpeedLvlMin, PlayerShipData.SpeedLvlMax, calc) + PlayerShipData.CommanderSpeed * commanderData.Speed);
			setVehicleStats.PassVehicleSpeed(Speed);

			var health = GetComponent<PlayerHealth> ();
			if (health != null) {
				calc = GetCalcUpgrade (UpgradeSlotType.Armor);
				// Armour uses the same formula and becomes the start health. ResetHealth then
				// applies it, so a call to SetShipStats also restores full health.
				health.StartHealth = setVehicleStats.GetArmor(Mathf.Clamp01 (Mathf.Lerp (PlayerShipData.ArmorLvlMin, PlayerShipData.ArmorLvlMax, calc) + PlayerShipData.CommanderArmor * commanderData.Armor));
				health.ResetHealth ();
			}
		}
	}

	/// <summary>
	/// Missile and airstrike return a fixed 600. Torpedo uses the primary damage at factor 0, and
	/// the flamethrower gets three times that. Any other type gets 0.
	/// </summary>
	private float EventManager_OnRequestSpecialDamage(SpecialType item)
	{
		switch (item)
		{
			case SpecialType.Torpedo:
				return setVehicleStats.GetPrimaryDamage(0.0f);
			case SpecialType.Missile:
			case SpecialType.Airstrike:
				return 600.0f;
			case SpecialType.Flamethrower:
				return setVehicleStats.GetPrimaryDamage(0.0f) * 3;
			default:
				return 0.0f;
		}
	}

    public void EventManager_OnPickup(PickupType type, float value)
	{
	    if (type != PickupType.Speed)
	    {
	        return;
	    }

		// The boost is a share of the current Speed and lasts 10 seconds. Example: Speed 0.76 and
		// value 0.5 add 0.38 to the navigation target speed until the timed reset.
		IncreaseSpeed(Speed * value, 10.0f);
	}

    private Transform EventManager_OnRequestPlayer()
    {
        return transform;
    }

	protected override void OnGunSpawned(Gun gun)
	{
		// Every spawned gun gets a FlamethrowerFire component, whatever its slot.
		gun.gameObject.AddComponent<FlamethrowerFire>();
	}

	protected override GameObject GetGunForSlot(SlotType slot, bool controllable)
	{
		GameObject gunObj = null;

		var slotInfo = Data.GunSlots.Find(x => x.SlotType == slot);
		var upgradeSlot = controllable ? UpgradeSlotType.PrimairyGun : UpgradeSlotType.SecondaryGun;
		var upgrade = ShipStats.Upgrades.Find(x => x.SlotType == upgradeSlot);
		// The multiplication happens before the minus one, so at level 5 the last name in the list
		// is chosen. Example: with 4 names, level 2 gives 0.4 * 4 - 1 = 0.6, which rounds to 1;
		// level 0 gives -1, which is clamped to 0.
		var index = Mathf.RoundToInt((upgrade.Level / 5.0f) * slotInfo.UpgradeGunNames.Length - 1);
		index = Mathf.Clamp(index, 0, slotInfo.UpgradeGunNames.Length - 1);

		gunObj = Singleton<Database>.Instance.GetGun(slotInfo.UpgradeGunNames[index]).Prefab;

		var gun = gunObj.GetComponent<Gun>();

		if (controllable)
		{
			// Pitching is enabled only for guns placed in a controllable slot.
			gun.CanPitch = true;
		}

		return gunObj;
	}

	protected override ProjectileType GetProjectileForSlot(SlotType slot)
	{
		// Every slot fires flak cannon rounds except the two D side-gun slots, which fire machine
		// gun rounds.
		var projectileType = ProjectileType.FlakCannon;

			switch (slot)
			{
				case SlotType.SideGunsD:
				case SlotType.JPSideGunsD:
				projectileType = ProjectileType.MachineGun;
					break;
			}

		return projectileType;
	}

	protected override void GetGunValues(SlotType slot, out float damage, out float fireRate, out float range)
	{
		// Get gun values from projectiles incase changes were made to them
		damage = 2;
		fireRate = 1;
		range = 400;		

		var projectileID = GetProjectileForSlot(slot);
		var projectile = Singleton<Database>.Instance.GetProjectile(projectileID);

		// The primary damage uses the primary gun upgrade and the commander's primary value. The
		// automatic damage uses the secondary upgrade and the commander's automatic value. Both go
		// through the same lerp, add and clamp steps as SetShipStats.
		var calc = GetCalcUpgrade(UpgradeSlotType.PrimairyGun);
		var damageMax = setVehicleStats.GetPrimaryDamage(Mathf.Clamp01(Mathf.Lerp (PlayerShipData.PrimaryGunLvlMin, PlayerShipData.PrimaryGunLvlMax, calc) + PlayerShipData.CommanderPrimaryDamage * commanderData.PrimaryGun));

		calc = GetCalcUpgrade(UpgradeSlotType.SecondaryGun);
		var damageMin = setVehicleStats.GetAutomaticDamage(Mathf.Clamp01(Mathf.Lerp (PlayerShipData.AutomaticGunLvlMin, PlayerShipData.AutomaticGunLvlMax, calc) + PlayerShipData.CommanderAutomaticDamage * commanderData.AutomaticGun)); 

		var modifier = PlayerShipData.GetGunModifiers(slot);

		fireRate = projectile.ProjectileData.FireRate;

		var slotInfo = PlayerShipData.GunSlots.Find(x => x.SlotType == slot);
		// A controllable slot keeps the projectile's fire rate, while other slots double it.
		// Example: a rate of 0.5 stays 0.5 on a controllable slot and becomes 1.0 otherwise. Both
		// cases set range to 250, replacing the default of 400.
		if (slotInfo.Controllable == true)
		{
			damage = damageMax * modifier.Damage;
			fireRate = fireRate * 1;
			range = 250;
		}
		else
		{
			damage = damageMin * modifier.Damage;
			fireRate = fireRate * 2;
			range = 250;
		}
	}

	protected override float GetSpecialGunDamage(SpecialGun gun)
	{
		// The gun's damage bar (0 to 1) is its factor of the ship's primary damage.
		return setVehicleStats.GetPrimaryDamage(gun.DamageUI);
	}

	protected override AudioClip[] SetSoundForSlot(SlotType slot)
	{
		var projectileType = GetProjectileForSlot(slot);
		// Sounds follow the projectile type, so every slot that fires flak cannon rounds shares
		// one set of clips.
		var projectile = Singleton<Database>.Instance.GetProjectile(projectileType);

		return projectile.ProjectileData.FireSounds;
	}

	public void SetGunForSlot()
	{
		// Puts the PrimaryManualGunsA1 prefab from the Database into the MainGunsA1 slot.
		SetGunForSlot(SlotType.MainGunsA1, Singleton<Database>.Instance.GetGun("PrimaryManualGunsA1").Prefab);
	}

	protected override void SetShipLayer(GameObject go)
	{
		// The whole spawned hierarchy is moved onto the Player layer.
		UtilityFunctions.SetLayerRecursively(go, LayerMask.NameToLayer("Player"));
	}

	protected override Fireable AddFireableComponent()
	{
		return gameObject.AddComponent<PlayerFireable>();
	}

	protected override void OnSpeedChanged()
	{
		// Reports the current speed as a fraction of Speed; the value is negative while reversing.
		var speedPercent = currentSpeed / Speed;

		EventManager.PlayerSpeedChanged(speedPercent);
	}

	private void SetupPlayerForAI()
	{
		// Set Player as a global variable in Behavior Designer
		GlobalVariables.Instance.SetVariable("Player", (SharedGameObject)gameObject);
	}

	public static GameObject GetPlayer()
	{
		return playerObject;
	}

	public static GameObject GetBarrel()
	{
		return barrelObject;
	}
}
