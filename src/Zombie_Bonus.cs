/*
 * Moves a bonus enemy in a fixed direction every frame until lifeTime runs out, then removes it
 * with no award. If its DamageReceiver dies first, the walk stops and each AwardConfig is rolled
 * on its own to add spell counts or money. Each instance sits in allZombies from Awake until
 * OnDestroy.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Bonus enemy (the clown): walks across the field for lifeTime seconds and leaves; killed by a
/// tap or by damage, it hands out its awards.
/// </summary>
public class Zombie_Bonus : MonoBehaviour, IPointerClickHandler
{
    [System.Serializable]
    public struct AwardConfig
    {
        public ID_Award type;
        public ID_Spell idSpell;
        public int minCount;
        public int maxCount;
        /// <summary>
        /// Percent, 0 to 100.
        /// </summary>
        public int chance;
    }

    /// <summary>
    /// Static, so it outlives scene loads; entries leave it only in OnDestroy.
    /// </summary>
    public static List<Zombie_Bonus> allZombies = new List<Zombie_Bonus>();

    public float speed;
    [SerializeField]
    Vector3 direction = new Vector3(-1f, 0f, 0f);
    [SerializeField]
    float lifeTime;
    public AwardConfig[] awards;

    public DamageReceiver damageReceiver { get; private set; }

    void Awake()
    {
        allZombies.Add(this);
        damageReceiver = GetComponent<DamageReceiver>();
        damageReceiver.OnDeath += OnDeath;
    }

    void Start()
    {
        StartCoroutine(ProgrammWalk());
    }

    void OnDestroy()
    {
        allZombies.Remove(this);
        damageReceiver.OnDeath -= OnDeath;
    }

    IEnumerator ProgrammWalk()
    {
        float timePassed = 0;
        while (timePassed < lifeTime)
        {
            yield return null;
            // Normalized, so speed is in units per second whatever the length of direction; speed
            // 2 moves it 2 units per second.
            transform.position += direction.normalized * speed * Time.deltaTime;
            timePassed += Time.deltaTime;
        }
        // Walked off without being killed: no awards.
        Destroy(gameObject);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (damageReceiver.IsDead)
        {
            return;
        }

        damageReceiver.TakeDamage(damageReceiver.hp);
    }

    void OnDeath()
    {
        // Stops the walk so the coroutine neither moves it nor destroys it again before Destroy
        // takes effect at the end of the frame.
        StopAllCoroutines();
        GiveAwards();
        Destroy(gameObject);
    }

    void GiveAwards()
    {
        for (int i = 0; i < awards.Length; i++)
        {
            AwardConfig award = awards[i];
            // Random.Range(0, 100) returns 0 to 99, so chance 30 passes on 30 of the 100 values;
            // chance 0 never passes and 100 always does.
            if (Random.Range(0, 100) >= award.chance)
            {
                continue;
            }

            // The int upper bound is exclusive, hence the + 1: minCount 2 and maxCount 5 give 2,
            // 3, 4 or 5.
            int count = Random.Range(award.minCount, award.maxCount + 1);
            switch (award.type)
            {
                case ID_Award.SpellCount:
                    UserSaves.instance.AddCountSpell(award.idSpell, count);
                    break;
                case ID_Award.Money:
                    // Money also goes into the level's collected total, first, as in Zombie.
                    GamePlayManager.instance.CollectedMoney += count;
                    UserSaves.instance.Money += count;
                    break;
            }
        }
    }
}
