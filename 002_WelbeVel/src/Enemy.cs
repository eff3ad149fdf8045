using UnityEngine;
using WelbeVel.Utility;

/// <summary>
/// An enemy ship: built from the ship model placed under it (its EnemyData), firing at what its
/// behaviour tree attacks, and registered with EventManager so the radar, the boss bar and the
/// player's turrets know of it.
/// </summary>
public class Enemy : CharacterShip
{
    public bool IsBoss;

    protected override void Start()
    {
        base.Start();

        ShipObject obj = GetComponentInChildren<ShipObject>();
        if (obj != null)
        {
            InitializeShip(obj);
        }
        EventManager.RegisterEnemy(transform);
    }

    protected override void SetShipLayer(GameObject go)
    {
        UtilityFunctions.SetLayerRecursively(go, LayerMask.NameToLayer("Enemy"));
    }

    protected override Fireable AddFireableComponent()
    {
        return gameObject.AddComponent<EnemyFireable>();
    }
}
