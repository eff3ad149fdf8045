/*
 * Drives the radar from game events, adding one blip per registered enemy, ally or destination and
 * removing blips on kill or unregister events. Registering the player stores its transform and
 * calls the base Initialize, and only after that does the base FixedUpdate start drawing blips.
 * Camera yaw events are cached and used as the radar's rotation in place of the player's own
 * heading.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameRadar : Radar
{
    private float yaw;

    public Image TargetSprite;
    private RectTransform target;

    //Call Backs---------------------------------
    private void OnEnable()
    {
        EventManager.OnRegisterPlayer += EventManager_OnRegisterPlayer;
        EventManager.OnRegisterEnemy += EventManager_OnRegisterEnemy;
        EventManager.OnRegisterAlly += EventManager_OnRegisterAlly;

        EventManager.OnRegisterTargetEnemy += EventManager_OnRegisterTargetEnemy;
        EventManager.OnAllyKilled += EventManager_OnAllyKilled;
        EventManager.OnEnemyKilled += EventManager_OnEnemyKilled;

        EventManager.OnRegisterDestination += EventManager_OnRegisterDestination;
        EventManager.OnUnregisterDestination += EventManager_OnUnregisterDestination;

        EventManager.OnCameraYawChanged += EventManager_OnCameraYawChanged;

        // The target sprite's RectTransform is cached so that lock-on blips can copy its size;
        // TargetSprite must be assigned before the component is enabled.
        target = TargetSprite.GetComponent<RectTransform>(); 
    }

    private void OnDisable()
    {
        EventManager.OnRegisterPlayer -= EventManager_OnRegisterPlayer;
        EventManager.OnRegisterEnemy -= EventManager_OnRegisterEnemy;
        EventManager.OnRegisterAlly -= EventManager_OnRegisterAlly;

        EventManager.OnRegisterTargetEnemy -= EventManager_OnRegisterTargetEnemy;
        EventManager.OnAllyKilled -= EventManager_OnAllyKilled;
        EventManager.OnEnemyKilled -= EventManager_OnEnemyKilled;

        EventManager.OnRegisterDestination -= EventManager_OnRegisterDestination;
        EventManager.OnUnregisterDestination -= EventManager_OnUnregisterDestination;

        EventManager.OnCameraYawChanged -= EventManager_OnCameraYawChanged;
    }

    private void EventManager_OnRegisterTargetEnemy(Transform item)
    {
        // Blips are matched by transform reference. An enemy that already has a blip gets the
        // target sprite and size in place, so it never gets a second blip; otherwise a new blip is
        // cloned from TargetSprite itself.
        Blip b = Blips.Find(x => x.target == item);

        if (b != null)
        {
            b.image.sprite = TargetSprite.sprite;
            b.image.GetComponent<RectTransform>().sizeDelta = target.sizeDelta;
        }
        else
        {
            SetEntitiy(item, TargetSprite);
        }
    }

    private void EventManager_OnRegisterAlly(Transform item)
    {
        SetEntitiy(item, AllyPrefab);
    }

    private void EventManager_OnAllyKilled(Transform item)
    {
        RemoveEntity(item);
    }

    private void EventManager_OnRegisterDestination(Transform item)
    {
        SetEntitiy(item, DestinationPrefab);
    }

    private void EventManager_OnUnregisterDestination(Transform item)
    {
        RemoveEntity(item);
    }

    private void EventManager_OnRegisterPlayer(Transform item)
    {
        // The base class needs player before Initialize, because UpdateRadar reads player's
        // position on every tick once initialized.
        player = item;
        base.Initialize();
    }

    private void EventManager_OnRegisterEnemy(Transform item)
    {
        SetEntitiy(item, EnemyPrefab);
    }

    private void EventManager_OnEnemyKilled(Transform item)
    {
        RemoveEntity(item);
    }

    private void EventManager_OnCameraYawChanged(float item)
    {
        yaw = item;
    }

    /// <summary>
    /// Returns the cached camera yaw, so the radar turns with the view rather than with the
    /// player's transform.
    /// </summary>
    protected override float GetPlayerRotation()
    {
        return yaw;
    }
}
