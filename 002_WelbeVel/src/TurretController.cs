/*
 * Aims and fires a player special turret at the target that PlayerTurretAI picks, in a ready,
 * firing and cooldown cycle. Update turns the yaw and pitch pivots toward the target, or back to
 * rest when there is none. While a firing window lasts, Update calls CanFire every frame; when the
 * window ends it starts the cooldown, and when the cooldown ends it announces the turret as
 * available again. OnSpecialTurretFire opens a window only when the turret is ready. The Attack
 * override spawns pooled projectiles from each fire position, all at once or one by one through
 * FireBarrage.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[RequireComponent(typeof(PlayerTurretAI))]
public class TurretController : Fireable {

    [System.Serializable]
    public class TurretMovement
    {
        /// <summary>
        /// In the shown code these points only feed the debug rays in CanFire; projectiles spawn
        /// from each Gun's FirePositions.
        /// </summary>
        public Transform[] TurretFirePoints;
        /// <summary>
        /// TurretXaxis keeps only its local x angle (pitch) and TurretYaxis only its local y angle
        /// (yaw).
        /// </summary>
        public Transform TurretXaxis;
        public Transform TurretYaxis;
    }

    //Target
    PlayerTurretAI turretAI;

    [Header("Rotation Values")]
    public float RotateSpeed;
    public float ClampXmin;
    public float ClampXmax = 180f;
    public float ClampYmin;
    public float ClampYmax = 360f;

    //Firing Postions
    [Header("Turret")]
    public TurretMovement Turret;

    public SpecialGun SpecialGun {get;set;}

    public TurretType TurretType;

    /// <summary>
    /// Minimum seconds between shots, compared with lastFireTime in CanFire.
    /// </summary>
    float fireRate;
    float lastFireTime;
    float barrageDelay;
    bool firesBarrage;

    // Sepcial Turrets
    float cooldownTime;
    float durationTime;
    /// <summary>
    /// Time.time stamps for the start of the cooldown and firing windows; cooldownTime and
    /// durationTime are their lengths in seconds.
    /// </summary>
    float cooldownStartTime;
    float firingStartTime;
    /// <summary>
    /// turretReady and turretFiring are never both true: firing clears ready, and ready is set
    /// again only after the cooldown.
    /// </summary>
    bool turretReady;
    bool turretFiring;

    Transform currentSelectedTarget;
    /// <summary>
    /// Holds the previous frame's state, so SpecialTurretInRange is sent only when it changes.
    /// </summary>
    bool HasTarget;
    Quaternion TargetRotation;
    
    protected override void Awake()
    {
	    base.Awake();
	    turretAI = GetComponent<PlayerTurretAI>();
    }

    protected override void Start()
    {
	    // Starting lastFireTime now makes the first shot wait one fireRate interval.
	    lastFireTime = Time.time;

	    base.Start();

        //Disable Guns Move to Independent Scripts
        for (int i = 0, j = Guns.Count; i < j; i++)
         {
             Guns[i].CanPitch = false;
         }

        // SpecialGun must be assigned before Start runs, because the cooldown, duration and fire
        // rate are read from it here.
        cooldownTime = SpecialGun.CoolDown;
        durationTime = SpecialGun.Duration;

        fireRate = SpecialGun.CalculateFireRate();
        EventManager.SpecialTurretAvailable(TurretType);

        turretReady = true;
        turretFiring = false;


        // Barrage types fire their positions one at a time, 0.2 s apart for homing rockets and 0.5
        // s for the second grenade launcher; other types fire all positions together.
        if (TurretType == TurretType.HomingRocket_1 || TurretType == TurretType.HomingRocket_2)
        {
            firesBarrage = true;
            barrageDelay = 0.2f;
        }
        else if (TurretType == TurretType.GrenadeLauncher_2)
        {
            firesBarrage = true;
            barrageDelay = 0.5f;
        }
    }

    /// <summary>
    /// Subscribed only while enabled, so a disabled turret ignores the fire command.
    /// </summary>
    void OnEnable()
    {
        EventManager.OnSpecialTurretFire += OnSpecialTurretFire;
    }

    void OnDisable()
    {
        EventManager.OnSpecialTurretFire -= OnSpecialTurretFire;
    }

    void Update()
    {
        //Get Target updates
        currentSelectedTarget = turretAI.GetTarget();
        
        //We don't want to keep checking for the target all the time 
        //that expensive so we see if it has toggled 
        bool wasTarget = HasTarget;
        // For example, when the target is lost the value goes from true to false and one
        // SpecialTurretInRange(false) is sent.
        HasTarget = currentSelectedTarget != null;

        if (wasTarget != HasTarget)
        {
            EventManager.SpecialTurretInRange(HasTarget);
        }


        //Turret Rotation
        if (HasTarget) {
            //Y Axis Rotation
            TargetRotation = Quaternion.LookRotation(currentSelectedTarget.transform.position - transform.position, Vector3.up);            
            // Slerp by RotateSpeed * deltaTime covers a fraction of the remaining angle each
            // frame; 5 * 0.02 is 10 percent, so the motion eases out near the target.
            Turret.TurretYaxis.rotation = Quaternion.Slerp(Turret.TurretYaxis.rotation, TargetRotation, RotateSpeed * Time.deltaTime);
            // Zeroing the local x and z angles keeps this pivot to yaw only.
            Turret.TurretYaxis.localEulerAngles = new Vector3(0, Turret.TurretYaxis.localEulerAngles.y, 0);

            //X Axis Rotation
            Turret.TurretXaxis.rotation = Quaternion.Slerp(Turret.TurretXaxis.rotation, TargetRotation, RotateSpeed * Time.deltaTime);
            Turret.TurretXaxis.localEulerAngles = new Vector3(Turret.TurretXaxis.localEulerAngles.x, 0, 0);
        }
        else {
            //Reset Y Axis With a Curve
            Turret.TurretYaxis.localRotation = Quaternion.Slerp(Turret.TurretYaxis.localRotation, Quaternion.identity, RotateSpeed * Time.deltaTime);
            //Reset Xaxis
            Turret.TurretXaxis.localRotation = Quaternion.Slerp(Turret.TurretXaxis.localRotation, Quaternion.identity, RotateSpeed * Time.deltaTime);
        }



        if (turretFiring) {
           // With durationTime 10, the window ends on the first frame more than 10 s after firing
           // began. The cooldown clock starts, and the return skips CanFire for that frame.
           if (Time.time - firingStartTime > durationTime) {
                turretFiring = false;
                cooldownStartTime = Time.time;
                return;
           }

           // Progress is a 0..1 fraction; 4 s into a 10 s window reports 0.4.
           EventManager.UpdateSpecialTurretDuration((Time.time - firingStartTime) / durationTime);
           CanFire();
        }
        else {
            if (!turretReady) {
                // Cooldown progress is reported the same way, so 3 s of a 12 s cooldown gives
                // 0.25.
                if (Time.time - cooldownStartTime > cooldownTime) {
                    turretReady = true;
                    EventManager.SpecialTurretAvailable(TurretType);
                }
                else {
                    EventManager.UpdateSpecialTurretCooldown((Time.time - cooldownStartTime) / cooldownTime);
                }
            }
        }
    }

    //This way it doesn't shoot unless it knows it can hit the target
    void CanFire() {
        //Fire rate control
        if (Time.time - lastFireTime < fireRate) return;

        int count;
        // Draws 500-unit rays along each fire point's forward direction in the Scene view, even
        // when there is no target.
        for (count = 0; count < Turret.TurretFirePoints.Length; count++) {
            Debug.DrawRay(Turret.TurretFirePoints[count].position, Turret.TurretFirePoints[count].TransformDirection(Vector3.forward) * 500, Color.cyan);
        }

        if (currentSelectedTarget == null) return;

        // Transform.forward has unit length, so the dot product is the target's distance along the
        // yaw pivot's forward axis. A target 20 units away at 60 degrees gives 10 and fires; one
        // at 90 degrees or more gives 0 or less.
        float dot =  Vector3.Dot(Turret.TurretYaxis.forward, currentSelectedTarget.position - Turret.TurretYaxis.position);
        if (dot > 0.5f) {
            lastFireTime = Time.time;
            // noSpread is false here, so Attack aims one unit above the target.
            OnFireCommand(currentSelectedTarget.position, currentSelectedTarget, false);
        }
    }

    public override void Attack(Vector3 targetPosition, Transform target = null, bool noSpread = false)
    {
        bool wasFired = false;
        // Total damage is split across barrels; (30 + 6) / 3 gives 12 per projectile or direct
        // hit.
        float appliedDam = (damage + damageIncrease) / barrelAmount;

        for (int i = 0; i < Guns.Count; i++)
        {
            if (!CanAttack(Guns[i]))
                continue;

            //Bullet Holders
            if (gun.Shell != null)
            {
                if (firesBarrage)
                {
                    // Runs one coroutine per gun; OnGunFired and the sound then happen per shot
                    // inside it.
                    StartCoroutine(FireBarrage(Guns[i], appliedDam, targetPosition, target, noSpread));
                }
                else
                {
                    for (int j = 0; j < Guns[i].FirePositions.Length; j++)
                    {
                        Projectile projectile = SpawnProjectile().GetComponent<Projectile>();
                        projectile.transform.position = Guns[i].FirePositions[j].position;

                        Vector3 offset = noSpread ? Vector3.zero : Vector3.up * 1.0f;

                        switch (TurretType)
                        {
                            case TurretType.MachineGun_1:
                                projectile.SetProjectile(Guns[i].FirePositions[j], targetPosition + offset, appliedDam, useDamageRadius, OnHitEnemy);
                                break;
                            case TurretType.MachineGun_2:
                                projectile.SetProjectile(Guns[i].FirePositions[j], targetPosition + offset, appliedDam, useDamageRadius, OnHitEnemy);
                                break;
                            case TurretType.HomingRocket_1:
                                // Homing rockets get the currently selected target rather than the
                                // target argument.
                                projectile.SetProjectile(currentSelectedTarget, currentSelectedTarget.position + offset, appliedDam, useDamageRadius, OnHitEnemy);
                                break;
                            case TurretType.HomingRocket_2:
                                projectile.SetProjectile(currentSelectedTarget, currentSelectedTarget.position + offset, appliedDam, useDamageRadius, OnHitEnemy);
                                break;
                            case TurretType.GrenadeLauncher_1:
                                projectile.SetProjectile(Guns[i].FirePositions[j], targetPosition + offset, appliedDam, useDamageRadius, OnHitEnemy);
                                break;
                            case TurretType.GrenadeLauncher_2:
                                projectile.SetProjectile(Guns[i].FirePositions[j], targetPosition + offset, appliedDam, useDamageRadius, OnHitEnemy);
                                break;
                        }
                    }

                    wasFired = true;

                    if (wasFired)
                    {
                        // OnGunFired and a full-volume sound with pitch 0.9 to 1.1 happen once per
                        // gun, not once per projectile.
                        OnGunFired();
                        PlaySound(1.0f, Random.Range(0.9f, 1.1f));
                    }
                }
            }
            else
            {
                // On this path no projectile is spawned; damage goes straight to the target's
                // Health and a quieter sound plays.
                if (target != null)
                {
                    var health = target.GetComponent<Health>();
                    if (health != null) health.Damage(appliedDam);
                }

                PlaySound(0.65f, Random.Range(0.9f, 1.1f));
            }

            // Each gun that passed CanAttack runs its own Fire on every path, barrage included.
            Guns[i].Fire();
        }
    }

    IEnumerator FireBarrage(Gun gun, float dam, Vector3 targetPosition, Transform target = null, bool noSpread = false)
    {
        // The target is captured at the start, so a later change of target does not redirect the
        // rest of the barrage.
        Transform barrageTarget = currentSelectedTarget;
        Health targetHealth = barrageTarget.root.GetComponent<Health>();

        for (int i = 0; i < gun.FirePositions.Length; i++)
        {
            // The barrage stops early once the target's root Health is missing or dead.
            if (targetHealth == null || !targetHealth.IsAlive())
                break;

            Projectile projectile = SpawnProjectile().GetComponent<Projectile>();
            projectile.transform.position = gun.FirePositions[i].position;

            Vector3 offset = noSpread ? Vector3.zero : Vector3.up * 1.0f;
            switch (TurretType)
            {
                case TurretType.MachineGun_1:
                    projectile.SetProjectile(gun.FirePositions[i], targetPosition + offset, dam, useDamageRadius, OnHitEnemy);
                    break;
                case TurretType.MachineGun_2:
                    projectile.SetProjectile(gun.FirePositions[i], targetPosition + offset, dam, useDamageRadius, OnHitEnemy);
                    break;
                case TurretType.HomingRocket_1:
                    // If the captured transform has been destroyed, the aim falls back to the
                    // targetPosition passed in.
                    projectile.SetProjectile(barrageTarget, barrageTarget != null ? barrageTarget.position + offset : targetPosition + offset, dam, useDamageRadius, OnHitEnemy);
                    break;
                case TurretType.HomingRocket_2:
                    projectile.SetProjectile(barrageTarget, barrageTarget != null ? barrageTarget.position + offset : targetPosition + offset, dam, useDamageRadius, OnHitEnemy);
                    break;
                case TurretType.GrenadeLauncher_1:
                    projectile.SetProjectile(gun.FirePositions[i], targetPosition + offset, dam, useDamageRadius, OnHitEnemy);
                    break;
                case TurretType.GrenadeLauncher_2:
                    projectile.SetProjectile(gun.FirePositions[i], targetPosition + offset, dam, useDamageRadius, OnHitEnemy);
                    break;
            }

            OnGunFired();
            PlaySound(1.0f, Random.Range(0.9f, 1.1f));

            // The delay also follows the last shot, so four positions at 0.2 s take 0.8 s before
            // the coroutine ends.
            yield return new WaitForSeconds(barrageDelay);

        }
    }

    protected override GameObject SpawnProjectile()
    {
        // The projectile comes from EventManager by shell, and SetLayer puts its whole hierarchy
        // on the PlayerFire layer.
        GameObject go = EventManager.RequestSpawnProjectile(shell);
        SetLayer(go);
        return go;
    }

    protected override void SetLayer(GameObject go) {
        WelbeVel.Utility.UtilityFunctions.SetLayerRecursively(go, LayerMask.NameToLayer("PlayerFire"), -1);
    }

    void OnSpecialTurretFire() {
        // Ignored while the turret is firing or cooling down.
        if (!turretReady) return;

        firingStartTime = Time.time;
        // Reports 0 progress at once, because no time has passed yet.
        EventManager.UpdateSpecialTurretDuration((Time.time - firingStartTime) / durationTime);
        turretFiring = true;
        turretReady = false;
    }
}
