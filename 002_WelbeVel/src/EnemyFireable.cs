/*
 * Enemy weapon driven by the ship's behaviour agent: OnShipAttack calls FireCommand, which aims
 * the shot and turns every gun toward it. On Hard and Veteran, shots at the player lead its
 * movement using the Player cached from EventManager registration. Projectiles come from
 * EventManager's spawn request and are put on the EnemyFire layer. The Lock, rotate and hit checks
 * ask every gun and pass only if all succeed.
 */
using UnityEngine;
using WelbeVel.Utility;

public class EnemyFireable : Fireable 
{
    public BehaviorEventListener BehaviorAgent;

    private DifficultyType difficulty;
    private Player player;
    private float projectTime = -10;
    private Vector3 projectedPosition = Vector3.zero;

    private void OnEnable()
    {
        if (!BehaviorAgent)
        {
            BehaviorAgent = GetComponentInChildren<BehaviorEventListener>();
        }

        if (BehaviorAgent != null)
        {
            BehaviorAgent.OnShipAttack += FireCommand;
        }  
        else
        {
            Debug.LogError("Behaviour agent cannot be found!");
        }


        DifficultyType dif = (DifficultyType)WelbeVel.Singleton<LoadInScenes>.Instance.Difficulty;
        // Difficulty only ever rises here, so a higher value given earlier through SetDifficulty
        // survives re-enabling.
        if (dif > difficulty)
        {
            difficulty = dif;
        }
        switch (difficulty)
        {
        case DifficultyType.Hard:
        case DifficultyType.Veteran:
            EventManager.OnRegisterPlayer += EventManager_OnRegisterPlayer;
            break;
        }
    }

    private void OnDisable()
    {
        BehaviorAgent.OnShipAttack -= FireCommand;
        // Uses the same cases as OnEnable, so the registration handler is removed exactly when it
        // was added.
        switch (difficulty)
        {
        case DifficultyType.Hard:
        case DifficultyType.Veteran:
            EventManager.OnRegisterPlayer -= EventManager_OnRegisterPlayer;
            break;
        }
    }

    public void SetDifficulty(DifficultyType type)
    {
        difficulty = type;
    }

    protected override void Start()
    {
        base.Start();
    }

    private void EventManager_OnRegisterPlayer(Transform item)
    {
        player = item.GetComponent<Player>();
    }

    protected override GameObject SpawnProjectile()
    {
        GameObject proj = EventManager.RequestSpawnProjectile(shell);
        SetLayer(proj);
        return proj;
    }

    protected override void SetLayer(GameObject go)
    {
        UtilityFunctions.SetLayerRecursively(go, LayerMask.NameToLayer("EnemyFire"), -1);
    }

    void FireCommand(Transform target)
    {
        Vector3 pos = target.CompareTag("Player") ? GetProjectedPosition(difficulty) : target.position;
        // A zero vector counts as "no projection yet" and falls back to the target's own position.
        OnFireCommand(pos != Vector3.zero ? pos : target.position);
    }

    private Vector3 GetProjectedPosition(DifficultyType type)
    {
        // Type 0 never computes a lead, so projectedPosition stays zero and FireCommand aims at
        // the player directly. Otherwise a lead is reused for one second before it is recomputed.
        if (type == 0 || projectTime + 1 > Time.time)
        {
            return projectedPosition;
        }

        if (player == null)
        {
            player = GameObject.FindGameObjectWithTag("Player").GetComponent<Player>();
            if (player == null)
            {
                return projectedPosition;
            }
        }

        Vector3 dir = player.transform.forward;
        float speed = player.Controller.speed;
        float distance = Vector3.Distance(player.transform.position, transform.position);
        float projectileSpeed = 150;
        float timeToTravel = distance / projectileSpeed;

        // Worked example: the player is 300 units away, so travel time is 300/150 = 2 s. At speed
        // 10 the aim point is 10 × 2 × 1.5 = 30 units ahead along the player's forward.
        projectedPosition = player.transform.position + speed * timeToTravel * 1.5f * dir;
        projectTime = Time.time;
        return projectedPosition;
    }

    protected override void OnFireCommand(Vector3 targetPosition, Transform target = null, bool noSpread = false)
    {
        // Only the position is passed on, so target and noSpread are ignored. The guns are turned
        // after the base class has already fired.
        base.OnFireCommand(targetPosition);

        float angle = Quaternion.LookRotation(targetPosition - transform.position).eulerAngles.y;

        for (int i = 0; i < Guns.Count; i++)
        {
            Guns[i].Rotate(angle);
        }
    }

    /// <summary>
    /// Every gun is tried even after one fails. The result is true only when all guns locked, and
    /// true also when there are no guns.
    /// </summary>
    public bool LockOnTarget(Transform target)
    {
        bool isPassible = true;
        for (int i = 0; i < Guns.Count; i++)
        {
            bool didRot = Guns[i].LockOnTarget(target);
            if (!didRot)
            {
                isPassible = false;
            }
        }
        return isPassible;
    }

    public bool SetGunRotation(Quaternion rotation, bool localRotation = false)
    {
        bool isPassible = true;
        for (int i = 0; i < Guns.Count; i++)
        {
            bool didRot = Guns[i].Rotate(rotation, localRotation);
            if (!didRot)
            {
                isPassible = false;
            }
        }
        return isPassible;
    }

    public bool CanHitTarget(Transform target, LayerMask layerMask)
    {
        bool isPassible = true;
        for (int i = 0; i < Guns.Count; i++)
        {
            bool canHit = Guns[i].CanHitTarget(target, layerMask);
            if (!canHit)
            {
                isPassible = false;
            }
        }
        return isPassible;
    }
}
