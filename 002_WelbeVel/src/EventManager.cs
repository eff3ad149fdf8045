/*
 * Acts as a global publish–subscribe hub: gameplay, UI and AI code subscribe to its static events
 * with += and raise them through the matching static trigger methods, so senders and listeners
 * never hold references to each other. Each trigger first checks its event for null, which is the
 * event's value while nobody is subscribed, so raising an event with no listeners does nothing
 * instead of throwing. Request-style triggers return a subscriber's result or a fixed fallback.
 * Callback-style triggers hand an Action to subscribers, who answer by invoking it. Because the
 * events are static, subscriptions outlive any scene and keep their targets referenced until
 * removed with -=.
 */
using UnityEngine;

/// <summary>
/// Everything here is static, so no instance is needed. A C# event can only be invoked from its
/// declaring class, so other code must raise these events through the trigger methods below.
/// </summary>
public class EventManager
{
    #region delegates

    /// <summary>
    /// Parameterless signature for plain notifications such as fire input, player killed or mission
    /// complete.
    /// </summary>
    public delegate void Event();
    public delegate void GenericDelegate<T>(T item);
    /// <summary>
    /// Signature for queries with no argument. The trigger returns the subscriber's result, as
    /// RequestPlayer and RequestDifficulty do.
    /// </summary>
    public delegate T GenericReturn<T>();
    public delegate void GenericDoubleDelegate<T, Y>(T item1, Y item2);
    public delegate void GenericTripleDelegate<T, Y, Z>(T item1, Y item2, Z item3);
    /// <summary>
    /// Takes and returns the same type. It is used where an object goes in and an object of that
    /// type comes back, as with RequestSpawnProjectile, RequestEnemy and RequestRandomEnemy.
    /// </summary>
    public delegate T ReturnDelegate<T>(T item);
    /// <summary>
    /// Shares the name of the delegate above but has two type parameters, so it is a distinct
    /// generic type. It returns T from a Y argument; OnRequestSpecialDamage uses it to map a
    /// SpecialType to a float.
    /// </summary>
    public delegate T ReturnDelegate<T, Y>(Y item);
    #endregion

    #region events
    /// <summary>
    /// ship input
    /// </summary>
    public static event GenericDelegate<float> OnSteeringInputChanged;
    public static event GenericDelegate<float> OnThrottleInputChanged;
    public static event GenericDelegate<float> OnBrakeInputChanged;
    /// <summary>
    /// turret control
    /// </summary>
    public static event Event OnFireInput;
    public static event Event OnSpecialTurretFire;
    public static event Event OnZoomInput;
    /// <summary>
    /// The Set and Changed pairs are separate events with separate triggers (SetXAcceleration vs
    /// UpdateXAcceleration), so a listener on one is not notified by the other.
    /// </summary>
    public static event GenericDelegate<float> OnXAccelerationSet;
    public static event GenericDelegate<float> OnYAccelerationSet;
    public static event GenericDelegate<float> OnXAccelerationChanged;
    public static event GenericDelegate<float> OnYAccelerationChanged;
    /// <summary>
    /// computer assist
    /// </summary>
    public static event GenericDelegate<Transform> OnRegisterPlayer;
    /// <summary>
    /// Query event. When several listeners are subscribed, all of them run, but only the value
    /// returned by the last one reaches RequestPlayer.
    /// </summary>
    public static event GenericReturn<Transform> OnRequestPlayer;
    public static event GenericDelegate<Transform> OnRegisterEnemy;
    /// <summary>
    /// Receives a Transform and returns one. RequestRandomEnemy forwards its argument unchanged.
    /// </summary>
    public static event ReturnDelegate<Transform> OnRequestRandomEnemy;
    public static event GenericDelegate<Transform> OnRegisterTargetEnemy;
    public static event GenericDelegate<Transform> OnRegisterAlly;
    public static event GenericDelegate<Transform> OnRegisterNavAgent;
    public static event GenericDoubleDelegate<Transform, float> OnRegisterShipSize;
    /// <summary>
    /// Callback-style request: the listener receives an Action&lt;Vector2&gt; and answers by
    /// invoking it with the position, so nothing is returned directly.
    /// </summary>
    public static event GenericDelegate<System.Action<Vector2>> OnRequestTargettingLocation;
    public static event GenericDelegate<Transform> OnTargetChanged;
    public static event GenericDelegate<Transform> OnTargetLocked;
    public static event GenericDelegate<bool> OnToggleTargeting;
    /// <summary>
    /// Same callback pattern as OnRequestTargettingLocation, but the answer is a Transform.
    /// </summary>
    public static event GenericDelegate<System.Action<Transform>> OnRequestTarget;
    public static event GenericDelegate<float> OnGunsFired;
    public static event GenericDelegate<float> OnCameraYawChanged;
    public static event GenericDelegate<float> OnCameraPitchChanged;
    public static event GenericDelegate<Vector2> OnAimPositionChanged;
    /// <summary>
    /// projectile handling
    /// </summary>
    public static event ReturnDelegate<GameObject> OnRequestSpawnProjectile;
    public static event GenericDelegate<GameObject> OnDespawnProjectile;
    /// <summary>
    /// Objective time limit
    /// </summary>
    public static event GenericTripleDelegate<float, float, string> OnSetObjectiveTimeLimit;
    public static event Event OnHideObjectiveTimeLimit;
    /// <summary>
    /// Player
    /// </summary>
    public static event GenericDelegate<float> OnPlayerHealthChanged;
    public static event GenericDelegate<float> OnPlayerSpeedChanged;
    public static event GenericDelegate<Vector3> OnDropPickup;
    public static event GenericDoubleDelegate<PickupType, float> OnPickup;
    /// <summary>
    /// Callback-style: the listener reports a special type and an int count by invoking the
    /// supplied action.
    /// </summary>
    public static event GenericDelegate<System.Action<SpecialType, int>> OnRequestSpecialAmount;
    public static event GenericDoubleDelegate<SpecialType, int> OnSpecialClick;
    public static event GenericDoubleDelegate<SpecialType, int> OnSpecialUsed;
    /// <summary>
    /// Weapon/punching bags
    /// </summary>
    public static event ReturnDelegate<float, SpecialType> OnRequestSpecialDamage;
    public static event ReturnDelegate<GameObject> OnRequestEnemy;
    public static event GenericDelegate<Transform> OnShipRecycle;
    public static event Event OnPlayerKilled;
    public static event GenericDelegate<Transform> OnEnemyKilled;
    public static event GenericDelegate<Transform> OnAllyKilled;
    public static event GenericDelegate<Transform> OnAgentKilled;
    public static event GenericDelegate<Transform> OnRegisterDestination;
    public static event GenericDelegate<Transform> OnUnregisterDestination;
    /// <summary>
    /// Waves
    /// </summary>
    public static event GenericDelegate<int> OnWaveStart;
    public static event GenericDelegate<int> OnWaveClear;
    public static event GenericDelegate<int> OnWaveFailed;
    public static event Event OnWaveClearAnimationFinished;
    public static event Event OnWaveFailAnimationFinished;
    public static event Event OnEmergencyRepairShip;
    public static event Event OnRestartEndless;
    /// <summary>
    /// Mission
    /// </summary>
    public static event Event OnMissionComplete;
    public static event Event OnMissionFail;
    public static event GenericDelegate<int> OnSetCampaign;
    public static event GenericDelegate<int> OnSetSpecialMission;
    public static event GenericDelegate<int> OnSetMission;
    /// <summary>
    /// Typed as Behavior Designer's SharedInt rather than int, although SetDifficulty accepts an
    /// int.
    /// </summary>
    public static event GenericDelegate<BehaviorDesigner.Runtime.SharedInt> OnSetDifficulty;
    /// <summary>
    /// RequestDifficulty returns 1 when no listener answers this query.
    /// </summary>
    public static event GenericReturn<float> OnRequestDifficulty;
    public static event Event OnLoadNextMission;
    public static event Event OnRestartMission;
    public static event Event OnLoadMenu;
    public static event Event OnDifficultyCompleted;
    public static event Event OnShowWinScreen;
    public static event Event OnShowFailScreen;
    public static event GenericDelegate<int> OnFactionChanged;
    /// <summary>
    /// Stuff like controls
    /// </summary>
    public static event GenericDelegate<System.Action<int>> OnRequestRotateControlSetup;
    public static event GenericDelegate<int> OnRotateControlSetupChanged;
    /// <summary>
    /// A request despite its name: GetMovementControl passes a callback here and falls back to
    /// calling it with 1 itself.
    /// </summary>
    public static event GenericDelegate<System.Action<int>> OnMovementControlSetup;
    public static event GenericDelegate<int> OnMovementSetupChanged;
    /// <summary>
    /// Special turret events
    /// </summary>
    public static event GenericDelegate<float> OnUpdateSpecialTurretCooldown;
    public static event GenericDelegate<float> OnUpdateSpecialTurretDuration;
    public static event GenericDelegate<TurretType> OnSpecialTurretAvailable;
    public static event GenericDelegate<bool> OnSpecialTurretInRange;
    #endregion

    #region triggers

    /// <summary>
    /// ship input
    /// </summary>
    public static void UpdateSteeringInput(float input)
    {
        // Invoking a null event would throw NullReferenceException, hence the test. Subscribers
        // run synchronously in subscription order before this returns, and if one throws, later
        // subscribers are skipped.
        if (OnSteeringInputChanged != null)
            OnSteeringInputChanged(input);
    }

    public static void UpdateThrottleInput(float input)
    {
        if (OnThrottleInputChanged != null)
            OnThrottleInputChanged(input);
    }

    public static void UpdateBrakeInput(float input)
    {
        if (OnBrakeInputChanged != null)
            OnBrakeInputChanged(input);
    }

    /// <summary>
    /// turret control
    /// </summary>
    public static void FireInput()
    {
        if (OnFireInput != null)
            OnFireInput();
    }

    /// <summary>
    /// Raises OnSpecialTurretFire with no payload.
    /// </summary>
    public static void SpecialTurreFire()
    {
        if (OnSpecialTurretFire != null)
            OnSpecialTurretFire();
    }

    /// <summary>
    /// Raises the Set event. UpdateXAcceleration below raises the separate Changed event.
    /// </summary>
    public static void SetXAcceleration(float input)
    {
        if (OnXAccelerationSet != null)
            OnXAccelerationSet(input);
    }

    public static void SetYAcceleration(float input)
    {
        if (OnYAccelerationSet != null)
            OnYAccelerationSet(input);
    }

    public static void UpdateXAcceleration(float input)
    {
        if (OnXAccelerationChanged != null)
            OnXAccelerationChanged(input);
    }

    public static void UpdateYAcceleration(float input)
    {
        if (OnYAccelerationChanged != null)
            OnYAccelerationChanged(input);
    }

    /// <summary>
    /// computer assist
    /// </summary>
    public static void RegisterPlayer(Transform tr)
    {
        if (OnRegisterPlayer != null)
            OnRegisterPlayer(tr);
    }

    public static Transform RequestPlayer()
    {
        // Returns only the last subscriber's result if more than one is subscribed.
        if (OnRequestPlayer != null)
            return OnRequestPlayer();
        // With no listener, callers get null and must handle a missing player.
        return null;
    }

    public static void RegisterEnemy(Transform tr)
    {
        if (OnRegisterEnemy != null)
            OnRegisterEnemy(tr);
    }

    public static Transform RequestRandomEnemy(Transform tr)
    {
        // The argument is passed through unchanged. Callers get null when nothing is subscribed.
        if (OnRequestRandomEnemy != null)
            return OnRequestRandomEnemy(tr);
        return null;
    }

    public static void RegisterTargetEnemy(Transform tr)
    {
        if (OnRegisterTargetEnemy != null)
            OnRegisterTargetEnemy(tr);
    }

    public static void RegisterAlly(Transform tr)
    {
        if (OnRegisterAlly != null)
            OnRegisterAlly(tr);
    }

    public static void RegisterNavAgent(Transform tr)
    {
        if (OnRegisterNavAgent != null)
            OnRegisterNavAgent(tr);
    }

    /// <summary>
    /// Paired with UnregisterDestination below. Each raises its own event, so listeners handle
    /// adding and removing separately.
    /// </summary>
    public static void RegisterDestination(Transform tr)
    {
        if (OnRegisterDestination != null)
            OnRegisterDestination(tr);
    }

    public static void UnregisterDestination(Transform tr)
    {
        if (OnUnregisterDestination != null)
            OnUnregisterDestination(tr);
    }

    public static void RegisterShipSize(Transform tr, float size)
    {
        if (OnRegisterShipSize != null)
            OnRegisterShipSize(tr, size);
    }

    /// <summary>
    /// If nobody subscribes, the callback is never invoked, so callers must not depend on receiving
    /// a position.
    /// </summary>
    public static void RequestTargettingPosition(System.Action<Vector2> callback)
    {
        if (OnRequestTargettingLocation != null)
            OnRequestTargettingLocation(callback);
    }

    public static void TargetChanged(Transform target)
    {
        if (OnTargetChanged != null)
            OnTargetChanged(target);
    }

    public static void TargetLocked(Transform target)
    {
        if (OnTargetLocked != null)
            OnTargetLocked(target);
    }

    public static void ToggleTargeting(bool _toggle)
    {
        if (OnToggleTargeting != null)
            OnToggleTargeting(_toggle);
    }

    /// <summary>
    /// Every subscriber receives the same callback, so it can be invoked once per answering
    /// listener or not at all.
    /// </summary>
    public static void RequestTarget(System.Action<Transform> callback)
    {
        if (OnRequestTarget != null)
            OnRequestTarget(callback);
    }

    public static void GunsFired(float intensity)
    {
        if (OnGunsFired != null)
            OnGunsFired(intensity);
    }

    public static void CameraYawChanged(float yaw)
    {
        if (OnCameraYawChanged != null) 
            OnCameraYawChanged(yaw);
    }

    public static void CameraPitchChanged(float pitch)
    {
        if (OnCameraPitchChanged != null)
            OnCameraPitchChanged(pitch);
    }

    /// <summary>
    /// Returns the last subscriber's GameObject, or null when nothing is subscribed.
    /// </summary>
    public static GameObject RequestSpawnProjectile(GameObject projectile)
    {
        if (OnRequestSpawnProjectile != null)
            return OnRequestSpawnProjectile(projectile);
        return null;
    }

    public static void AimPositionChanged(Vector2 pos)
    {
        if (OnAimPositionChanged != null)
            OnAimPositionChanged(pos);
    }

    public static void DespawnProjectile(GameObject projectile)
    {
        if(OnDespawnProjectile != null)
            OnDespawnProjectile(projectile);
    }


    /// <summary>
    /// Objective time limit
    /// </summary>
    public static void SetObjectiveTimeLimit(float timeLimit, float remainingTime, string objectiveDescription)
    {
        // Arguments are forwarded in the same order as the event's parameters.
        if (OnSetObjectiveTimeLimit != null)
            OnSetObjectiveTimeLimit(timeLimit, remainingTime, objectiveDescription);
    }

    public static void HideObjectiveTimeLimit()
    {
        if (OnHideObjectiveTimeLimit != null)
            OnHideObjectiveTimeLimit();
    }

    /// <summary>
    /// Mission
    /// </summary>
    public static void MissionComplete()
    {
        if (OnMissionComplete != null)
            OnMissionComplete();
    }

    public static void MissionFail()
    {
        if (OnMissionFail != null)
            OnMissionFail();
    }

    /// <summary>
    /// Raises OnSetCampaign with the given int.
    /// </summary>
    public static void SetCampain(int value)
    {
        if (OnSetCampaign != null)
            OnSetCampaign(value);
    }

    public static void SetMission(int value)
    {
        if (OnSetMission != null)
            OnSetMission(value);
    }

    public static void SetSpecialMission(int value)
    {
        if (OnSetSpecialMission != null)
            OnSetSpecialMission(value);
    }

    public static void SetDifficulty(int value)
    {
        // The int is passed where the event expects a SharedInt, so this call relies on an
        // implicit int-to-SharedInt conversion from that library.
        if (OnSetDifficulty != null)
            OnSetDifficulty(value);
    }

    public static float RequestDifficulty()
    {
        if (OnRequestDifficulty != null)
            return OnRequestDifficulty();

        // Fallback of 1, not 0, when no listener answers, so callers always receive a number.
        return 1;
    }

    public static void LoadNextMission()
    {
        if(OnLoadNextMission != null)
            OnLoadNextMission();
    }

    public static void RestartMission()
    {
        if (OnRestartMission != null)
            OnRestartMission();
    }

    public static void LoadMenu()
    {
        if (OnLoadMenu != null)
            OnLoadMenu();
    }

    public static void DifficultyCompleted()
    {
        if (OnDifficultyCompleted != null)
            OnDifficultyCompleted();
    }

    public static void ShowWinScreen()
    {
        if (OnShowWinScreen != null)
            OnShowWinScreen();
    }

    public static void ShowFailScreen()
    {
        if (OnShowFailScreen != null)
            OnShowFailScreen();
    }

    /// <summary>
    /// Forwards the faction index as given; no range is checked here.
    /// </summary>
    public static void FactionChanged(int index)
    {
        if (OnFactionChanged != null)
            OnFactionChanged(index);
    }

    /// <summary>
    /// Player
    /// </summary>
    public static void PlayerHealthChanged(float amount)
    {
        if (OnPlayerHealthChanged != null)
            OnPlayerHealthChanged(amount);
    }

    public static void PlayerSpeedChanged(float amount)
    {
        if (OnPlayerSpeedChanged != null)
            OnPlayerSpeedChanged(amount);
    }

    /// <summary>
    /// Only the drop position is sent; listeners decide what to spawn there.
    /// </summary>
    public static void DropPickup(Vector3 position)
    {
        if (OnDropPickup != null)
            OnDropPickup(position);
    }

    /// <summary>
    /// Forwards the pickup type together with its float value.
    /// </summary>
    public static void Pickup(PickupType type, float value)
    {
        if (OnPickup != null)
            OnPickup(type, value);
    }

    /// <summary>
    /// Callback-style: the action runs only if a listener invokes it.
    /// </summary>
    public static void RequestSpecialAmount(System.Action<SpecialType, int> action)
    {
        if (OnRequestSpecialAmount != null)
            OnRequestSpecialAmount(action);
    }

    /// <summary>
    /// SpecialClicked and SpecialUsed carry the same type-and-amount payload on separate events, so
    /// listeners can react to the click and the use independently.
    /// </summary>
    public static void SpecialClicked(SpecialType type, int amount)
    {
        if (OnSpecialClick != null)
            OnSpecialClick(type, amount);
    }

    public static void SpecialUsed(SpecialType type, int amount)
    {
        if (OnSpecialUsed != null)
            OnSpecialUsed(type, amount);
    }

    /// <summary>
    /// Weapons/Punching bags
    /// </summary>
    public static float RequestSpecialDamage(SpecialType type)
    {
        // Returns the last subscriber's damage for the given type.
        if (OnRequestSpecialDamage != null)
            return OnRequestSpecialDamage(type);

        // With no listener, special damage is 0.
        return 0;
    }

    public static GameObject RequestEnemy(GameObject enemy)
    {
        // Returns whatever the listener produces for the given enemy object, or null below when
        // nobody is subscribed.
        if (OnRequestEnemy != null)
            return OnRequestEnemy(enemy);

        return null;
    }

    public static void ShipRecycle(Transform ship)
    {
        if(OnShipRecycle != null)
            OnShipRecycle(ship);
    }

    /// <summary>
    /// Unlike EnemyKilled, AllyKilled and AgentKilled, this carries no Transform.
    /// </summary>
    public static void PlayerKilled()
    {
        if(OnPlayerKilled != null)
            OnPlayerKilled();
    }

    public static void EnemyKilled(Transform tr)
    {
        if(OnEnemyKilled != null)
            OnEnemyKilled(tr);
    }

    public static void AllyKilled(Transform tr)
    {
        if(OnAllyKilled != null)
            OnAllyKilled(tr);
    }

    public static void AgentKilled(Transform tr)
    {
        if(OnAgentKilled != null)
            OnAgentKilled(tr);
    }

    /// <summary>
    /// Waves
    /// </summary>
    public static void WaveStart(int index)
    {
        // WaveStart, WaveClear and WaveFailed all pass the wave index unchanged.
        if(OnWaveStart != null)
            OnWaveStart(index);
    }

    public static void WaveClear(int index)
    {
        if(OnWaveClear != null)
            OnWaveClear(index);
    }

    public static void WaveFailed(int index)
    {
        if(OnWaveFailed != null)
            OnWaveFailed(index);
    }

    public static void WaveClearAnimationFinished()
    {
        // Parameterless; signals the end of the wave-clear animation, separate from the WaveClear
        // event itself.
        if(OnWaveClearAnimationFinished != null)
            OnWaveClearAnimationFinished();
    }

    public static void WaveFailAnimationFinished()
    {
        if (OnWaveFailAnimationFinished != null)
            OnWaveFailAnimationFinished();
    }

    public static void EmergencyRepairShip()
    {
        if (OnEmergencyRepairShip != null)
            OnEmergencyRepairShip();
    }

    public static void RestartEndless()
    {
        if (OnRestartEndless != null)
            OnRestartEndless();
    }

    /// <summary>
    /// Stuff like controls
    /// </summary>
    public static void GetCameraControl(System.Action<int> callback)
    {
        // No fallback here: with no listener, the callback is never invoked, unlike
        // GetMovementControl.
        if (OnRequestRotateControlSetup != null)
            OnRequestRotateControlSetup(callback);
    }

    public static void SetCameraControl(int controls)
    {
        if (OnRotateControlSetupChanged != null)
            OnRotateControlSetupChanged(controls);
    }

    /// <summary>
    /// Control type
    /// </summary>
    public static void GetMovementControl(System.Action<int> callback)
    {
        // With no listener, the fallback path below invokes the callback directly, so it must not
        // be null.
        if (OnMovementControlSetup != null)
            OnMovementControlSetup(callback);
        else
            callback(1);
    }

    /// <summary>
    /// Raises OnMovementSetupChanged, which is separate from the request event used by
    /// GetMovementControl.
    /// </summary>
    public static void SetMovementControl(int controls)
    {
        if (OnMovementSetupChanged != null)
            OnMovementSetupChanged(controls);
    }

    /// <summary>
    /// Special turret events
    /// </summary>
    public static void UpdateSpecialTurretCooldown(float cooldown)
    {
        // Forwards the cooldown value as given; any units or range are up to the sender.
        if(OnUpdateSpecialTurretCooldown != null)
            OnUpdateSpecialTurretCooldown(cooldown);
    }

    public static void UpdateSpecialTurretDuration(float duration)
    {
        if(OnUpdateSpecialTurretDuration != null)
            OnUpdateSpecialTurretDuration(duration);
    }

    /// <summary>
    /// Tells listeners which TurretType became available.
    /// </summary>
    public static void SpecialTurretAvailable(TurretType turretType)
    {
        if (OnSpecialTurretAvailable != null)
            OnSpecialTurretAvailable(turretType);
    }

    public static void SpecialTurretInRange(bool inRange)
    {
        // Forwards the in-range flag; listeners receive both true and false.
        if(OnSpecialTurretInRange != null)
            OnSpecialTurretInRange(inRange);
    }
    #endregion
}
