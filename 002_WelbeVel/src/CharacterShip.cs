using System;
using System.Collections.Generic;
using UnityEngine;
using WelbeVel;
using WelbeVel.Serialize;

/// <summary>
/// A ship built from its data. SpawnShip puts the model of a Database ship under it and
/// InitializeShip mounts the guns of each slot of its data, with a Fireable per slot. It keeps
/// the ship's saved stats, and it sails itself: each fixed step Navigation turns the inputs into
/// turning and speed, and the Rigidbody carries it forward at that speed.
/// </summary>
public class CharacterShip : Ship
{
    public string ShipID;

    /// <summary>
    /// Raised when the saved stats are read again, so the flag and the labels follow them.
    /// </summary>
    public event Action OnShipStatsChanged;

    public ShipStats ShipStats { get; protected set; }
    public ShipDataObject Data { get; protected set; }

    /// <summary>
    /// The player's ship takes its ShipData and the player's inputs; the others their EnemyData.
    /// </summary>
    public virtual bool IsPlayerController
    {
        get
        {
            return false;
        }
    }

    protected FlagSpawner flagSpawner;
    protected SetVehicleStats setVehicleStats;
    protected GameObject shipModel;

    private readonly List<GameObject> specialGuns = new List<GameObject>();

    protected override void OnEnable()
    {
        base.OnEnable();
        setVehicleStats = GetComponent<SetVehicleStats>();
    }

    protected override void FixedUpdate()
    {
        base.FixedUpdate();
        Navigation();
        if (Rigidbody != null)
        {
            Rigidbody.velocity = transform.forward * currentSpeed;
        }
    }

    /// <summary>
    /// Reads the stats saved for the ship, then puts the model of the Database ship with that ID
    /// under this one.
    /// </summary>
    public void SpawnShip(string id)
    {
        ShipID = id;
        Load();
        Database.Ship ship = Singleton<Database>.Instance.Tanks.Find(t => t.ID == id);
        shipModel = Instantiate(ship.Prefab.gameObject, transform);
        shipModel.transform.localPosition = Vector3.zero;
        shipModel.transform.localRotation = Quaternion.identity;
        SetShipLayer(gameObject);
        InitializeShip(shipModel.GetComponent<ShipObject>());
    }

    /// <summary>
    /// Takes the ship's data and mounts the guns of each of its slots.
    /// </summary>
    protected virtual void InitializeShip(ShipObject obj)
    {
        shipModel = obj.gameObject;
        Data = IsPlayerController ? obj.ShipData : obj.EnemyData;
        flagSpawner = obj.GetComponentInChildren<FlagSpawner>();
        foreach (ShipDataObject.GunSlot slot in Data.GunSlots)
        {
            SetGunForSlot(slot.SlotType, GetGunForSlot(slot.SlotType, slot.Controllable));
        }
    }

    /// <summary>
    /// Mounts a copy of the gun on each mount of the slot (the model's children named after the
    /// slot type), in place of the guns there, and sets the slot's Fireable to fire them.
    /// </summary>
    protected void SetGunForSlot(SlotType slot, GameObject gunPrefab)
    {
        Fireable fireable = Array.Find(GetComponents<Fireable>(), f => f.SlotType == slot);
        if (fireable == null)
        {
            fireable = AddFireableComponent();
            fireable.SlotType = slot;
        }
        foreach (Gun old in fireable.Guns)
        {
            Destroy(old.gameObject);
        }
        fireable.Guns.Clear();
        foreach (Transform mount in shipModel.GetComponentsInChildren<Transform>())
        {
            if (mount.name == slot.ToString())
            {
                Gun gun = Instantiate(gunPrefab, mount).GetComponent<Gun>();
                gun.transform.localPosition = Vector3.zero;
                gun.transform.localRotation = Quaternion.identity;
                OnGunSpawned(gun);
                fireable.Guns.Add(gun);
            }
        }

        ShipDataObject.GunSlot slotInfo = Data.GunSlots.Find(x => x.SlotType == slot);
        float damage, fireRate, range;
        GetGunValues(slot, out damage, out fireRate, out range);
        fireable.Controllable = slotInfo.Controllable;
        fireable.ProjectileType = GetProjectileForSlot(slot);
        fireable.FireClips = SetSoundForSlot(slot);
        // The aimed guns' shells hurt all around where they land; the automatic ones only what they hit.
        fireable.SetGunValues(damage, fireRate, range, slotInfo.Controllable);
        fireable.OnMyGunUpdated();
    }

    /// <summary>
    /// Mounts the special gun with that ID on the spawn points of the ship's guns, in place of the
    /// one there; an ID with no Database entry leaves none.
    /// </summary>
    public void SetSpecialGun(string id)
    {
        foreach (GameObject old in specialGuns)
        {
            Destroy(old);
        }
        specialGuns.Clear();
        SpecialGun specialGun = Singleton<Database>.Instance.SpecialGuns.Find(g => g.ID == id);
        if (specialGun == null)
        {
            return;
        }
        foreach (Gun gun in GetComponentsInChildren<Gun>())
        {
            foreach (Transform point in gun.GunSpawnPoint)
            {
                GameObject turret = Instantiate(specialGun.Prefab, point);
                foreach (TurretController controller in turret.GetComponentsInChildren<TurretController>())
                {
                    controller.SpecialGun = specialGun;
                    // The turret aims itself, so its shells hurt only what they hit.
                    controller.SetGunValues(GetSpecialGunDamage(specialGun), specialGun.CalculateFireRate(), controller.GetComponent<PlayerTurretAI>().Range, false);
                }
                specialGuns.Add(turret);
            }
        }
    }

    protected virtual void SpawnFlag()
    {
        if (flagSpawner != null)
        {
            flagSpawner.SpawnFlag();
        }
    }

    protected virtual void OnGunSpawned(Gun gun)
    {
    }

    /// <summary>
    /// The slot's first gun.
    /// </summary>
    protected virtual GameObject GetGunForSlot(SlotType slot, bool controllable)
    {
        return Singleton<Database>.Instance.GetGun(Data.GunSlots.Find(x => x.SlotType == slot).UpgradeGunNames[0]).Prefab;
    }

    protected virtual ProjectileType GetProjectileForSlot(SlotType slot)
    {
        return ProjectileType.FlakCannon;
    }

    protected virtual void GetGunValues(SlotType slot, out float damage, out float fireRate, out float range)
    {
        // The rate is that of the slot's projectile, as the player's guns take it; an enemy's data
        // names no damage or range for its guns.
        damage = 2;
        fireRate = Singleton<Database>.Instance.GetProjectile(GetProjectileForSlot(slot)).ProjectileData.FireRate;
        range = 400;
    }

    /// <summary>
    /// The damage of the special gun's turret; a ship without vehicle stats, as in the garage, gives none.
    /// </summary>
    protected virtual float GetSpecialGunDamage(SpecialGun gun)
    {
        return 0f;
    }

    protected virtual AudioClip[] SetSoundForSlot(SlotType slot)
    {
        return new AudioClip[0];
    }

    protected virtual void SetShipLayer(GameObject go)
    {
    }

    protected virtual Fireable AddFireableComponent()
    {
        return gameObject.AddComponent<Fireable>();
    }

    /// <summary>
    /// Reads the stats saved under the ship's ID; a ship never saved gets the default ones, owned
    /// only for the ship a new player starts with (the first of the Database's tanks).
    /// </summary>
    public void Load()
    {
        ShipStats = SecurePlayerPrefs.GetString(ShipID + "_Stats", "").XmlDeserializeFromString<ShipStats>() ?? CreateDefaultShipsStats(ShipID == Singleton<Database>.Instance.Tanks[0].ID);
    }

    public void Save()
    {
        SecurePlayerPrefs.SetString(ShipID + "_Stats", ShipStats.XmlSerializeToString());
    }

    /// <summary>
    /// Reads the saved stats again and tells the listeners.
    /// </summary>
    public void ShipStatsChanged()
    {
        Load();
        if (OnShipStatsChanged != null)
        {
            OnShipStatsChanged();
        }
    }

    /// <summary>
    /// The stats of a ship never changed: default skin and flag, no special gun, every upgrade at
    /// level 1.
    /// </summary>
    public static ShipStats CreateDefaultShipsStats(bool unlocked)
    {
        ShipStats stats = new ShipStats();
        stats.Unlocked = unlocked;
        stats.SkinId = "Default";
        stats.FlagId = "Default";
        stats.SpecialGunId = "";
        foreach (UpgradeSlotType type in Enum.GetValues(typeof(UpgradeSlotType)))
        {
            stats.Upgrades.Add(new ShipStats.Upgrade { SlotType = type, Level = 1 });
        }
        return stats;
    }
}
