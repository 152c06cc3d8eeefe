using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Walks along x at the wall while it stands, then at the home, and hits the target's
/// DamageReceiver while in reach. A tap kills it at once and counts as a manual kill.
/// </summary>
public class Zombie : MonoBehaviour, IPointerClickHandler
{
    [SerializeField]
    float speed;
    [SerializeField]
    float damage;
    [SerializeField]
    float intervalAttack;
    [SerializeField]
    float distanceAttack;
    [SerializeField]
    int reward;

    float timeNextAttack;

    public DamageReceiver damageReceiver { get; private set; }

    void Awake()
    {
        damageReceiver = GetComponent<DamageReceiver>();
        damageReceiver.OnDeath += OnDeath;
    }

    void Start()
    {
        SceneObjectsRegistry.instance.AddZombie(this);
    }

    void OnDestroy()
    {
        damageReceiver.OnDeath -= OnDeath;

        // A zombie removed without dying (scene cleared or unloaded) leaves the registry here.
        if (!damageReceiver.IsDead && SceneObjectsRegistry.instance != null)
        {
            SceneObjectsRegistry.instance.RemoveZombie(this);
        }
    }

    void Update()
    {
        if (damageReceiver.IsDead)
        {
            return;
        }

        // The wall is the target while it stands; after it falls the zombie goes on to the home.
        DamageReceiver target;
        Vector3 targetPosition;
        if (Wall.instance != null && !Wall.instance.damageReceiver.IsDead)
        {
            target = Wall.instance.damageReceiver;
            targetPosition = Wall.instance.transform.position;
        }
        else if (Home.instance != null)
        {
            target = Home.instance.damageReceiver;
            targetPosition = Home.instance.transform.position;
        }
        else
        {
            return;
        }

        Vector3 position = transform.position;
        if (Mathf.Abs(targetPosition.x - position.x) > distanceAttack)
        {
            position.x = Mathf.MoveTowards(position.x, targetPosition.x, speed * Time.deltaTime);
            transform.position = position;
        }
        else if (Time.time >= timeNextAttack)
        {
            target.TakeDamage(damage);
            timeNextAttack = Time.time + intervalAttack;
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (damageReceiver.IsDead)
        {
            return;
        }

        damageReceiver.TakeDamage(damageReceiver.hp);
        UserSaves.instance.AddManualKill();
    }

    void OnDeath()
    {
        // CollectedMoney first, so listeners of the Money change already see the new level total.
        GamePlayManager.instance.CollectedMoney += reward;
        UserSaves.instance.Money += reward;

        SceneObjectsRegistry.instance.RemoveZombie(this);
        Destroy(gameObject);
    }
}
