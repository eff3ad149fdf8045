using UnityEngine;
using WelbeVel.Utility;

/// <summary>
/// A gun slot of the player's ship. The aimed slot turns with the camera and fires when the
/// player presses fire; the automatic slots turn to the target and fire at it on their own.
/// Both shoot at the current target, or straight ahead when there is none.
/// </summary>
public class PlayerFireable : Fireable
{
    private Transform target;

    private void OnEnable()
    {
        EventManager.OnFireInput += EventManager_OnFireInput;
        EventManager.OnCameraYawChanged += EventManager_OnCameraYawChanged;
        EventManager.OnTargetChanged += EventManager_OnTargetChanged;
    }

    private void OnDisable()
    {
        EventManager.OnFireInput -= EventManager_OnFireInput;
        EventManager.OnCameraYawChanged -= EventManager_OnCameraYawChanged;
        EventManager.OnTargetChanged -= EventManager_OnTargetChanged;
    }

    private void Update()
    {
        if (!Controllable && target != null)
        {
            float yaw = Quaternion.LookRotation(target.position - transform.position).eulerAngles.y;
            for (int i = 0; i < Guns.Count; i++)
            {
                Guns[i].Rotate(yaw);
            }
            OnFireCommand(target.position, target);
        }
    }

    private void EventManager_OnTargetChanged(Transform newTarget)
    {
        target = newTarget;
    }

    private void EventManager_OnCameraYawChanged(float yaw)
    {
        if (Controllable)
        {
            for (int i = 0; i < Guns.Count; i++)
            {
                Guns[i].Rotate(yaw);
            }
        }
    }

    private void EventManager_OnFireInput()
    {
        if (!Controllable || Guns.Count == 0)
        {
            return;
        }
        if (target != null)
        {
            OnFireCommand(target.position, target);
        }
        else
        {
            Transform barrel = Guns[0].FirePositions[0];
            OnFireCommand(barrel.position + barrel.forward * range, null, true);
        }
    }

    /// <summary>
    /// The aimed guns shake the camera.
    /// </summary>
    protected override void OnGunFired()
    {
        if (Controllable)
        {
            EventManager.GunsFired(1f);
        }
    }

    protected override GameObject SpawnProjectile()
    {
        GameObject projectile = EventManager.RequestSpawnProjectile(shell);
        SetLayer(projectile);
        return projectile;
    }

    protected override void SetLayer(GameObject go)
    {
        UtilityFunctions.SetLayerRecursively(go, LayerMask.NameToLayer("PlayerFire"), -1);
    }
}
