/*
 * Drives one turret. Yaw is applied to this transform and pitch to an optional Barrel, and Update
 * eases both toward the desired angles set by Rotate, LockOnTarget and camera pitch events. Firing
 * is gated both by fire rate and by whether the last requested yaw fell inside the allowed arc.
 * Fire plays the muzzle flashes and a DOTween recoil kick. The first OnEnable subscribes every gun
 * to the EventManager's player events, and Start removes those subscriptions again for guns whose
 * root is not the player. A locked target clears canRotate, so Rotate calls then slew toward that
 * target instead. With HasRotationLimit set, SetRotationLimit has to be called first to fill
 * RotationLimit.
 */
using UnityEngine;
using DG.Tweening;
using WelbeVel.BoundsBox;

public class Gun : MonoBehaviour
{
    public Transform[] GunSpawnPoint;
    public GameObject SpecialGunPrefab;
    public GameObject Barrel;
    public Transform[] FirePositions;
    public ParticleSystem[] MuzzleFlashes;
    public bool DoDebug;
    /// <summary>
    /// Barrel angle range for DoPitch: x at pitch 0, y at pitch 1. The zero vector turns
    /// camera-driven pitch off.
    /// </summary>
    public Vector2 PitchLimit = Vector2.zero;
    /// <summary>
    /// MaxYaw and MinYaw clamp desiredX, the barrel angle, in the world-space Rotate overload.
    /// </summary>
    public float MaxYaw = 11;
    public float MinYaw = -40;
    public float RotateSpeedY = 300.00f;
    public float RotateSpeedX = 20.00f;
    /// <summary>
    /// Absolute local yaw bounds wrapped into 0..360, set by SetRotationLimit.
    /// </summary>
    Vector2 RotationLimit;
    /// <summary>
    /// Rest yaw; while canAttackAngle is false, Update turns back to it at 150 degrees per second.
    /// </summary>
    float startY;

    float desiredY;
    float desiredX;
    Transform parent;
    /// <summary>
    /// True when the allowed arc crosses 0/360, so the low bound is numerically above the high
    /// bound.
    /// </summary>
    bool inverted = true;
    /// <summary>
    /// Negative infinity lets the first CanAttack pass at any fire rate.
    /// </summary>
    float lastAttackTime = float.NegativeInfinity;
    bool canAttackAngle = true;
    public bool canRotate = true;
    public bool CanPitch { get { return _canPitch; } set { _canPitch = value; } }
    public bool CanLock { get { return _canLock; } set { _canLock = value; } }
    /// <summary>
    /// Starts true so the first OnEnable, which runs before Start, subscribes; Start corrects it.
    /// </summary>
    bool isPlayer = true;
    bool _canPitch;
    bool _canLock;
    public bool HasRotationLimit;
    [Header("Recoil")]
    public GameObject RecoilObject;
    public float KickAmount;
    Tween recoilTween;
    #region Initialize
    void OnEnable()
    {
        // Guns that Start found on other units stay off the player's events.
        if (isPlayer)
        {
            EventManager.OnCameraPitchChanged += EventManager_OnCameraPitchChanged;
            EventManager.OnTargetChanged += EventManager_OnTargetChanged;
            if (CanLock)
            {
                EventManager.OnTargetLocked += EventManager_OnTargetLocked;
            }
        }
        // Recomputed on every enable from Barrel, overriding any value set through CanPitch.
        if (Barrel == null)
        {
            CanPitch = false;
        }
        else
        {
            CanPitch = true;
        }
    }

    void OnDisable()
    {
        if (isPlayer)
        {
            EventManager.OnCameraPitchChanged -= EventManager_OnCameraPitchChanged;
            EventManager.OnTargetChanged -= EventManager_OnTargetChanged;
            if (CanLock)
            {
                EventManager.OnTargetLocked -= EventManager_OnTargetLocked;
            }
        }
    }


    void Start()
    {
        desiredY = transform.localEulerAngles.y;
        // Requested world headings are converted to local yaw by subtracting this root's heading.
        parent = transform.root;

        Transform player = EventManager.RequestPlayer();
        if (player != null && parent != player)
        {
            isPlayer = false;
            // Undoes the subscriptions the first OnEnable made; removing a handler that was never
            // added does nothing in C#.
            EventManager.OnCameraPitchChanged -= EventManager_OnCameraPitchChanged;
            EventManager.OnTargetChanged -= EventManager_OnTargetChanged;
            EventManager.OnTargetLocked -= EventManager_OnTargetLocked;
        }
        else
        {
            isPlayer = true;
        }
    }
    void EventManager_OnTargetChanged (Transform target)
    {
    }
    #endregion
    Transform lockedTarget;
    float oldDistance;
    /// <summary>
    /// A non-null target hands aiming to LookAtTarget. A null target restores free rotation and
    /// resets the desired and rest angles to the current pose, so the gun doesn't swing back.
    /// </summary>
    void EventManager_OnTargetLocked(Transform target)
    {
        if (target != null)
        {
            canRotate = false;
        }
        else
        {
            canRotate = true;
        }
        lockedTarget = target;
        if (target == null)
        {
            desiredY = transform.localEulerAngles.y;
            desiredX = transform.localEulerAngles.x;
            startY = transform.localEulerAngles.y;
            canAttackAngle = true;
        }
    }
    void EventManager_OnCameraPitchChanged(float pitch)
    {
        if (!CanPitch) return;
        if (PitchLimit != Vector2.zero)
        {
            // Camera pitch 0 maps to 0.5, the middle of PitchLimit; -7.5 maps to 1 and 7.5 to 0.
            // Beyond that Mathf.Lerp clamps to the limits.
            DoPitch(-pitch / 15 + .5f);
        }
    }
    #region Called in Update
    void Update()
    {
        float selfLerp = 0;
        float desiredLerp = 0;
        if (canAttackAngle)
        {
            Vector3 localSelfEuler = transform.localEulerAngles;
            // Moves along the shortest way round by at most RotateSpeedY*deltaTime: at 300 and 60
            // fps that is 5 degrees a frame.
            selfLerp = Mathf.MoveTowardsAngle(localSelfEuler.y, desiredY, RotateSpeedY * Time.deltaTime);
            if (CanPitch)
            {
                Vector3 localBarrelEuler = Barrel.transform.localEulerAngles;
                desiredLerp = Mathf.MoveTowardsAngle(localBarrelEuler.x, desiredX, RotateSpeedX * Time.deltaTime);
            }
        }
        else
        {
            // Outside the arc the gun returns to its rest yaw and levels the barrel.
            Vector3 localSelfEuler = transform.localEulerAngles;
            selfLerp = Mathf.MoveTowardsAngle(localSelfEuler.y, startY, 150 * Time.deltaTime);
            if (CanPitch)
            {
                Vector3 localBarrelEuler = Barrel.transform.localEulerAngles;
                desiredLerp = Mathf.MoveTowardsAngle(localBarrelEuler.x, 0, RotateSpeedX * Time.deltaTime);
            }
        }
        transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, selfLerp, transform.localEulerAngles.z);
        if (CanPitch)
        {
            Barrel.transform.localEulerAngles = new Vector3(desiredLerp, Barrel.transform.localEulerAngles.y, Barrel.transform.localEulerAngles.z);
        }
    }
    #endregion

    public bool CanAttack(float fireRate)
    {
        // Strictly later: with fireRate 0.5 and the last shot at 10.0, the next passes only after
        // 10.5. A passing call records the time, so it consumes the shot.
        bool result = canAttackAngle && lastAttackTime + fireRate < Time.time;
        if (DoDebug)
        {
            Debug.Log("Can attack angle is: " + canAttackAngle);
            Debug.Log("fire time is: " + (lastAttackTime + fireRate < Time.time));
        }
        if (result)
        {
            lastAttackTime = Time.time;
        }
        return result;

    }

    #region Fire
    public void Fire()
    {
        // Cancelling first keeps the flashes on until one second after the latest shot during
        // rapid fire.
        CancelInvoke("DisableFX");
        for (int i = 0; i < MuzzleFlashes.Length; i++)
        {
            MuzzleFlashes[i].gameObject.SetActive(true);
            MuzzleFlashes[i].Play();
        }
        Invoke("DisableFX", 1);
        if (RecoilObject != null)
        {
            // Kills any running tween and snaps z to 0 so each kick starts from rest. The gun
            // moves out to KickAmount in 0.2 s, then RecoilComplete eases it back over 1 s.
            if(recoilTween != null)
                recoilTween.Kill();
            RecoilObject.transform.localPosition = new Vector3(RecoilObject.transform.localPosition.x, RecoilObject.transform.localPosition.y, 0);
            recoilTween = RecoilObject.transform.DOLocalMoveZ(KickAmount, 0.2f).OnComplete(RecoilComplete);
        }
    }

    void RecoilComplete()
    {
        recoilTween = RecoilObject.transform.DOLocalMoveZ(0, 1);
    }
    void DisableFX()
    {
        for (int i = 0; i < MuzzleFlashes.Length; i++)
        {
            MuzzleFlashes[i].gameObject.SetActive(false);
        }
    }
    #endregion

    #region Rotation & Pitch
    /// <summary>
    /// Limit offsets are relative to the current yaw, which also becomes the rest yaw; start 100
    /// with (-40, 40) gives (60, 140), not inverted.
    /// </summary>
    public void SetRotationLimit(Vector2 limit)
    {
        startY = transform.localEulerAngles.y;
        // Limits past 0 or 360 are wrapped, so start 20 with limit (-40, 40) gives (340, 60) and
        // the arc is treated as inverted.
        float x = startY + limit.x < 0 ? 360 + startY + limit.x : startY + limit.x;
        RotationLimit = new Vector2(x, startY + limit.y > 360 ? startY + limit.y - 360 : startY + limit.y);
        inverted = RotationLimit.x > RotationLimit.y;

        if (DoDebug)
        {
            Debug.Log("Set Rotation limit on: " + gameObject.name);
            Debug.Log("Approximately 0 is: " + Mathf.Approximately(0, startY));
            Debug.Log("Start Y is: " + startY);
            Debug.Log("X limit is: " + x);
            Debug.Log("Rotation limit is: " + RotationLimit);
        }
    }


    public void Rotate(float angle)
    {
        if (canRotate)
        {
            float yAngle;
            if (HasRotationLimit)
            {
                // World angle minus root heading: angle 30 with root 90 gives -60, shifted to 300.
                // Results end up in (0, 360].
                yAngle = angle - parent.eulerAngles.y;
                if (yAngle <= 0)
                {
                    yAngle += 360;
                }
                // With limits (340, 60), yAngle 350 is clamped into 340..360 and yAngle 100 is
                // clamped to 60. The edge fails the strict check, so a request outside the arc
                // blocks firing.
                if (inverted)
                {
                    if (yAngle > RotationLimit.x)
                    {
                        desiredY = Mathf.Clamp(yAngle, RotationLimit.x, 360);
                        canAttackAngle = desiredY > RotationLimit.x && desiredY < 360;
                    }
                    else
                    {
                        desiredY = Mathf.Clamp(yAngle, 0, RotationLimit.y);
                        canAttackAngle = desiredY > 0 && desiredY < RotationLimit.y;
                    }
                }
                else
                {
                    desiredY = Mathf.Clamp(yAngle, RotationLimit.x, RotationLimit.y);
                    canAttackAngle = desiredY > RotationLimit.x && desiredY < RotationLimit.y;
                }
            }
            else
            {
                // Without limits there is no wrapping, since MoveTowardsAngle in Update handles
                // any angle.
                if (!parent)
                {
                    parent = transform.root;
                }
                yAngle = angle - parent.eulerAngles.y;
                desiredY = yAngle;
                canAttackAngle = true;
            }
        }
        else
        {
            LookAtTarget();
        }
    }

    public bool Rotate(Quaternion rotation, bool localRotation = false)
    {
        if (canRotate)
        {
            if (!parent)
            {
                parent = transform.root;
            }
            Vector3 eulerAngles = rotation.eulerAngles;
            if (localRotation)
            {
                desiredY = eulerAngles.y;
                desiredX = eulerAngles.x;
            }
            else
            {
                desiredY = eulerAngles.y - parent.eulerAngles.y;
                // Barrel angle as the arcsine of how far the gun's forward leans along the
                // requested up vector, in degrees.
                float x = Mathf.Asin(Vector3.Dot(transform.forward, rotation * Vector3.up)) * Mathf.Rad2Deg;
                desiredX = Mathf.Clamp(x, MinYaw, MaxYaw);
            }
            canAttackAngle = true;
        }
        else
        {
            LookAtTarget();
        }
        // Compares the current facing, not the desired one, so this is true only once the gun has
        // turned within about 18 degrees (cos 0.95) of the request.
        return Vector3.Dot(rotation * Vector3.forward, transform.forward) > .95f;
    }

    void LookAtTarget()
    {
        // Only acts while a target is locked and CanLock is set.
        if (lockedTarget && CanLock)
        {
            Vector3 relativePos = lockedTarget.position - transform.position;
            Quaternion rotation = Quaternion.LookRotation(relativePos);
            // Slerp clamps t at 1, which deltaTime*150 reaches once a frame takes longer than
            // about 6.7 ms; at 60 fps the gun snaps onto the target.
            transform.rotation = Quaternion.Slerp(transform.rotation, rotation, Time.deltaTime * 150);
            // Keeps Update's yaw easing from pulling the gun off the target.
            desiredY = transform.localEulerAngles.y;
        }
    }


    public void DoPitch(float pitch)
    {
        // Ignored while a target is locked.
        if (!lockedTarget && Barrel != null)
        {
            float xAngle = Mathf.Lerp(PitchLimit.x, PitchLimit.y, pitch);
            Barrel.transform.localEulerAngles = new Vector3(xAngle, Barrel.transform.localEulerAngles.y, Barrel.transform.localEulerAngles.z);
        }
    }
    #endregion

    #region Locking Logic
    public bool LockOnTarget(Transform target)
    {
        if (target == null)
            return false;
        BoundsBox boundsBox = target.GetComponent<BoundsBox>();
        // For targets with a BoundsBox, the gun aims at the point nearest the first fire position
        // rather than at the pivot. FirePositions must not be empty.
        Vector3 position = boundsBox != null ? boundsBox.ClosestPoint(FirePositions[0].position) : target.position;
        Vector3 relativePos = Vector3.Normalize(position - transform.position);
        // Returns Rotate's alignment result, so false can mean "still turning".
        return Rotate(Quaternion.LookRotation(relativePos));
    }

    public bool CanHitTarget(Transform target, LayerMask layerMask)
    {
        BoundsBox boundsBox = target.GetComponent<BoundsBox>();
        Vector3 fromPosition = FirePositions[0].position;
        Vector3 position = boundsBox != null ? boundsBox.ClosestPoint(FirePositions[0].position) : target.position;
        // The extra 5 units let the ray reach past the aimed surface point.
        float range = Vector3.Distance(position, fromPosition) + 5;
        Vector3 relativePos = Vector3.Normalize(position - fromPosition);
        RaycastHit hit;
        if (Physics.Raycast(fromPosition, relativePos, out hit, range, layerMask))
        {
            // True only if the first thing hit is the target transform itself. Green lines mark a
            // hit on the target, blue a blocked shot and red no hit.
            if (hit.transform == target)
            {
                Debug.DrawLine(fromPosition, hit.point, Color.green);
                return true;
            }
            else
            {
                Debug.DrawLine(fromPosition, hit.point, Color.blue);
            }
        }
        else
        {
            Debug.DrawRay(fromPosition, relativePos * range, Color.red);
        }

        return false;
    }
    #endregion
}
