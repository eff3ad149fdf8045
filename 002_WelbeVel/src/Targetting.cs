/*
 * Picks a target under the screen centre and drives the target HUD. FixedUpdate casts a ray
 * through Center up to lockonRange on TargetLayer and takes the hit collider's root as the current
 * target. It reads the target's name, size and Health, colours the crosshair, and locks onto the
 * first living enemy until a reset. Update places the health bar above the target and resets when
 * the target dies, leaves range, or the remembered aim point drifts too far from the centre. Other
 * code receives the crosshair position or current target through callback events, and turning
 * auto-aim off clears the lock.
 */
using UnityEngine;
using UnityEngine.UI;
using WelbeVel;
using WelbeVel.Weapons;

public class Targetting : MonoBehaviour {
    public LayerMask TargetLayer;
    public RectTransform AimCrosshair;
    /// <summary>
    /// Screen point kept just above the target; Update compares it with Center to decide when the
    /// aim has moved off.
    /// </summary>
    Vector3 PreviousAimCrosshairPos;
    public RectTransform Center;
    public RectTransform TargetHealth;
    public Image HealthBar;
    public Text Name;

    Transform curTarget;
    Health curHealth;

    Camera mainCam;
    float distance;

    private Image aim;
    private float targetHealthOffset = 5;
    /// <summary>
    /// Serves as both the ray length and the drop distance; Start overwrites it by difficulty.
    /// </summary>
    private float lockonRange = 150;
    private float targetSize;
    public float stickyTargetAmount = 500;
    bool locked = false;
    Transform lookatTarget;
    public CameraZoom.ZoomType zoomType;
    public float ZoomDistance;

    private bool UseLockOn = true;

    /// <summary>
    /// Turning off clears the lock and broadcasts a null lock; turning on does not lock anything by
    /// itself.
    /// </summary>
    private void Toggle(bool _toggle) {
        UseLockOn = _toggle;

        if (!_toggle) {
            lookatTarget = null;
            EventManager.TargetLocked(null);
        }
    }

  

    void OnEnable() {
        Toggle(Singleton<Account>.Instance.AutoAim);
        EventManager.OnToggleTargeting += Toggle;

        EventManager.OnRequestTargettingLocation += EventManager_OnRequestTargettingLocation;
        EventManager.OnRequestTarget += EventManager_OnRequestTarget;
        TargetHealth.gameObject.SetActive(false);
        PreviousAimCrosshairPos = AimCrosshair.transform.position;
    }


    void OnDisable() {
        EventManager.OnToggleTargeting -= Toggle;
        EventManager.OnRequestTargettingLocation -= EventManager_OnRequestTargettingLocation;
        EventManager.OnRequestTarget -= EventManager_OnRequestTarget;
    }

    void Start() {
        Toggle(Singleton<Account>.Instance.AutoAim);
        mainCam = Camera.main;
        aim = AimCrosshair.GetComponent<Image>();
        var dif = Singleton<LoadInScenes>.Instance.Difficulty;
        // Difficulty 0, 1 and 2 give sticky values 500, 300 and 100 and ranges 200, 150 and 100,
        // so higher difficulty drops targets sooner and reaches less far.
        stickyTargetAmount = 500 - 200 * dif;
        lockonRange = 200 - 50 * dif;
   }

    void EventManager_OnRequestTargettingLocation(System.Action<Vector2> callback) {
        callback.Invoke(AimCrosshair.transform.position);
    }
    void EventManager_OnRequestTarget(System.Action<Transform> callback) {
        callback.Invoke(curTarget);
    }
    void FixedUpdate() {
        RaycastHit hit;
        var ray = mainCam.ScreenPointToRay(Center.transform.position);

        if (Physics.Raycast(ray, out hit, lockonRange, TargetLayer)) {
            // Uses the collider's root so the ship and health components on the root object are
            // found.
            curTarget = hit.collider.transform.root;
            var ship = curTarget.GetComponent<CharacterShip>();
            if(ship != null) {
                // With no CharacterShip, targetSize keeps the previous target's value, and a zero
                // falls back to 25 below.
                targetSize = ship.ShipSize;

                if (ship.Data != null) {
                    Name.gameObject.SetActive(true);
                    Name.text = ship.Data.UIFriendlyName;
                }
                else {
                    Name.gameObject.SetActive(false);
                }
            }

            if (targetSize == 0) {
                targetSize = 25;
            }

            curHealth = curTarget.GetComponent<Health>();
            if (curHealth != null) {
                TargetHealth.gameObject.SetActive(true);
            }

            if (hit.collider.gameObject.layer == LayerMask.NameToLayer("Ally")) {
                aim.color = Color.green;
                HealthBar.color = Color.green;
            }
            else {
                var shipHealth = curHealth;
                if (shipHealth == null) {
                    // Falls back to a Health found in the hit collider's parents when the root has
                    // none.
                    shipHealth = hit.collider.gameObject.GetComponentInParent<Health>();
                }
                
                if (shipHealth != null) {
                    if (shipHealth.IsAlive()) {
                        aim.color = Color.red;
                        HealthBar.color = Color.red;
                       
                        // Locks only once; until ResetTarget clears the flag, hitting another
                        // enemy does not move the lock.
                        if (!locked) {
                            LockAim(shipHealth.transform);
                        }
                    }
                    else
                        aim.color = Color.white;
                }
                else { aim.color = Color.white; return; }
            }
            if (UseLockOn) {
                EventManager.TargetChanged(curTarget);
            }
            distance = hit.distance;
        }
        else {
            Debug.DrawRay(ray.origin, ray.direction * 10000, Color.red);
            // A miss keeps curTarget; Update decides when it is dropped.
            if (curTarget == null) {
                aim.color = Color.white;
            } 
        }
    }
    void LockAim(Transform target) {   
        lookatTarget = target;
        locked = true;
        if(UseLockOn) {
                EventManager.TargetLocked(lookatTarget);
            }
    }
    /// <summary>
    /// Clears the target, hides the health bar, snaps the crosshair to Center and broadcasts null
    /// for both target and lock, regardless of UseLockOn.
    /// </summary>
    void ResetTarget() {
        curTarget = null;
        curHealth = null;
        TargetHealth.gameObject.SetActive(false);
        AimCrosshair.position = Center.position; 
        PreviousAimCrosshairPos = AimCrosshair.position;

        EventManager.TargetChanged(curTarget);
        locked = false;

        lookatTarget = null;
        EventManager.TargetLocked(null);
    }
    private void Update() {
        if (curTarget != null && curHealth != null) {
            // Scales screen offsets by closeness: a hit at distance 50 gives 3, and one at 150
            // gives 1.
            var distancescale = (1 / distance) * 150;
            // The drift check runs only without zoom. With sticky 500, size 25 and scale 3, the
            // squared pixel offset must exceed 37500 (about 194 px) to reset.
            if (!curHealth.IsAlive() || (curTarget.position - mainCam.transform.position).sqrMagnitude > lockonRange*lockonRange || (ZoomDistance == 0 && (PreviousAimCrosshairPos - Center.position).sqrMagnitude / distancescale > stickyTargetAmount * targetSize)) {
                ResetTarget();
            }
            else {

                if (mainCam != null) {
                    int zoomMultiplier = 1;
                    if (zoomType == CameraZoom.ZoomType.Hybrid) { zoomMultiplier = 3; }
                    var targetPos = mainCam.WorldToScreenPoint(curTarget.position);
                    // Without zoom the bar sits 5 + scale*10 pixels above the target, for example
                    // 35 at scale 3; with zoom it uses ZoomDistance, tripled for Hybrid.
                    TargetHealth.position = ZoomDistance != 0 ? new Vector3(targetPos.x, targetPos.y + targetHealthOffset + (distancescale * zoomMultiplier * ZoomDistance)) : new Vector3(targetPos.x, targetPos.y + targetHealthOffset + (distancescale*10));
                    HealthBar.fillAmount = curHealth.CurrentHealth / curHealth.StartHealth;
                    // The aim point sits scale*3 pixels above the target, 9 at scale 3, and is
                    // measured against Center next frame.
                    PreviousAimCrosshairPos = new Vector3(targetPos.x, targetPos.y + (distancescale * 3), 0);
                }
            }
        }
        else {
            // Cleans up leftover state once either the target or its health is gone.
            if (curTarget != null ||  curHealth != null || TargetHealth.gameObject.activeInHierarchy) {
                ResetTarget();
            }
        }
    }
}
