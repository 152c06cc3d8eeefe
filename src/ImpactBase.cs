using System.Collections;
using UnityEngine;

/// <summary>
/// A spell's hit: hurts every zombie within radius by damage x powerMod, once, or, with a duration,
/// by damage x powerMod per second over that time; then the object goes.
/// </summary>
public class ImpactBase : MonoBehaviour
{
    [SerializeField]
    float radius;
    [SerializeField]
    float damage;
    [Tooltip("0 hits once; otherwise damage is per second over this many seconds")]
    [SerializeField]
    float duration;

    [HideInInspector]
    public float powerMod = 1;

    /// <summary>
    /// Spawns an impact prefab at position and gives its impacts and spawners the power.
    /// </summary>
    public static void Spawn(GameObject prefabImpact, Vector3 position, float powerMod)
    {
        GameObject impact = Instantiate(prefabImpact, position, Quaternion.identity);

        ImpactBase[] impactBases = impact.GetComponentsInChildren<ImpactBase>();
        for (int i = 0; i < impactBases.Length; i++)
        {
            impactBases[i].powerMod = powerMod;
        }

        ObjectSpawner[] spawners = impact.GetComponentsInChildren<ObjectSpawner>();
        for (int i = 0; i < spawners.Length; i++)
        {
            spawners[i].powerMod = powerMod;
        }
    }

    IEnumerator Start()
    {
        if (duration <= 0)
        {
            HurtZombiesAround(damage * powerMod);
        }
        else
        {
            float timePassed = 0;
            while (timePassed < duration)
            {
                yield return null;
                float step = Mathf.Min(Time.deltaTime, duration - timePassed);
                timePassed += step;
                HurtZombiesAround(damage * powerMod * step);
            }
        }

        Destroy(gameObject);
    }

    void HurtZombiesAround(float value)
    {
        Vector2 center = transform.position;

        // Copies, since a zombie that dies leaves its list at once.
        Zombie[] zombies = SceneObjectsRegistry.instance.zombies.ToArray();
        for (int i = 0; i < zombies.Length; i++)
        {
            if (Vector2.Distance(center, zombies[i].transform.position) <= radius)
            {
                zombies[i].damageReceiver.TakeDamage(value);
            }
        }

        Zombie_Bonus[] bonusZombies = Zombie_Bonus.allZombies.ToArray();
        for (int i = 0; i < bonusZombies.Length; i++)
        {
            if (Vector2.Distance(center, bonusZombies[i].transform.position) <= radius)
            {
                bonusZombies[i].damageReceiver.TakeDamage(value);
            }
        }
    }
}
