using System;
using UnityEngine;

/// <summary>
/// A placed gun. In game play it shoots the nearest zombie within DistanceAttack every timeReload
/// seconds. A press on the screen switches all guns to manual control: while it is held they shoot
/// the zombie under the aim instead.
/// </summary>
public class GunBase : MonoBehaviour
{
    public static bool isWeaponControlledManually;
    public static event Action OnWeaponBeginManualShooting;
    public static event Action OnWeaponEndingManualShooting;

    /// <summary>
    /// True from the press that began manual shooting until its release; shared by all guns so the
    /// events are raised once per press.
    /// </summary>
    static bool isManualShooting;

    [SerializeField]
    float damage;
    [SerializeField]
    float timeReload;
    [Tooltip("Radius around the manual aim point in which a zombie is hit")]
    [SerializeField]
    float radiusManualHit;

    public float DistanceAttack;
    [HideInInspector]
    public bool manualControlDisable;

    float powerMod = 1;
    bool isShootingPaused;
    float timeNextShot;

    public void SetPowerMod(float mod)
    {
        powerMod = mod;
    }

    public void SetShootingPaused(bool paused)
    {
        isShootingPaused = paused;
    }

    void Update()
    {
        if (GamePlayManager.instance.IsMetaGame)
        {
            return;
        }

        UpdateManualControl();

        if (isShootingPaused || Time.time < timeNextShot)
        {
            return;
        }

        Zombie target;
        if (isWeaponControlledManually && !manualControlDisable)
        {
            // After the release the guns hold fire until the UI switches back to auto.
            target = isManualShooting ? SceneObjectsRegistry.instance.FindNearestZombie(aimWorldPosition, radiusManualHit) : null;
        }
        else
        {
            target = SceneObjectsRegistry.instance.FindNearestZombie(transform.position, DistanceAttack);
        }

        if (target != null)
        {
            Shoot(target);
        }
    }

    void UpdateManualControl()
    {
        if (!isManualShooting)
        {
            if (Input.GetMouseButtonDown(0) && !manualControlDisable && !isShootingPaused)
            {
                isManualShooting = true;
                isWeaponControlledManually = true;
                if (OnWeaponBeginManualShooting != null) OnWeaponBeginManualShooting();
            }
        }
        else if (!Input.GetMouseButton(0))
        {
            isManualShooting = false;
            if (OnWeaponEndingManualShooting != null) OnWeaponEndingManualShooting();
        }
    }

    void Shoot(Zombie target)
    {
        target.damageReceiver.TakeDamage(damage * powerMod);
        timeNextShot = Time.time + timeReload;
    }

    /// <summary>
    /// The aim marker sits DeltaManualAim pixels above the pointer (see ManualAim).
    /// </summary>
    Vector2 aimWorldPosition
    {
        get
        {
            Vector2 screenPosition = Input.mousePosition;
            screenPosition.y += GamePlayManager.instance.DeltaManualAim;
            return CameraController.instance.ScreenToWorldPoint(screenPosition);
        }
    }
}
