using UnityEngine;

/// <summary>
/// A thrown spell: flies to the point given to LaunchToTarget at speed, then spawns its impact
/// there (passing modPower on) or, without one, hurts the nearest zombie within radiusHit.
/// </summary>
public class Projectile : MonoBehaviour
{
    [SerializeField]
    float speed;
    [SerializeField]
    GameObject prefabImpact;
    [SerializeField]
    float damage;
    [SerializeField]
    float radiusHit;

    [HideInInspector]
    public float modPower = 1;

    Vector2 target;
    bool isLaunched;

    /// <summary>
    /// Only stores the target: the flight starts on the next Update, so modPower set right after
    /// the launch still counts.
    /// </summary>
    public void LaunchToTarget(Vector2 targetPosition)
    {
        target = targetPosition;
        isLaunched = true;
    }

    void Update()
    {
        if (!isLaunched)
        {
            return;
        }

        transform.position = Vector2.MoveTowards(transform.position, target, speed * Time.deltaTime);
        if ((Vector2)transform.position == target)
        {
            isLaunched = false;
            Hit();
        }
    }

    void Hit()
    {
        if (prefabImpact != null)
        {
            ImpactBase.Spawn(prefabImpact, target, modPower);
        }
        else
        {
            Zombie nearest = SceneObjectsRegistry.instance.FindNearestZombie(target, radiusHit);
            if (nearest != null)
            {
                nearest.damageReceiver.TakeDamage(damage * modPower);
            }
        }

        Destroy(gameObject);
    }
}
