using UnityEngine;

/// <summary>
/// The wall: the zombies' first target while it stands. It follows the wall grade of the save: its
/// building is that grade's prefab, its health that grade's value, and when it falls the building
/// turns into the grade's destroyed wall. Grade -1 is no wall: nothing is built and it counts as
/// fallen, so the zombies go on to the home.
/// </summary>
public class Wall : MonoBehaviour
{
    public static Wall instance;

    public DamageReceiver damageReceiver;

    [Tooltip("Health of the wall by grade (element i for grade i)")]
    public float[] hpByGrade;

    GameObject building;

    void Awake()
    {
        instance = this;

        damageReceiver.OnDeath += OnWallDestroyed;
        UserSaves.instance.OnChangeWallGrade += OnChangeWallGrade;
        GamePlayManager.instance.OnGameStarting += Rebuild;
        GamePlayManager.instance.OnEnterToMetaGame += Rebuild;
    }

    void Start()
    {
        Rebuild();
    }

    void OnDestroy()
    {
        damageReceiver.OnDeath -= OnWallDestroyed;
        UserSaves.instance.OnChangeWallGrade -= OnChangeWallGrade;
        GamePlayManager.instance.OnGameStarting -= Rebuild;
        GamePlayManager.instance.OnEnterToMetaGame -= Rebuild;
    }

    void OnChangeWallGrade(int grade)
    {
        Rebuild();
    }

    /// <summary>
    /// A whole wall of the current grade at full health.
    /// </summary>
    void Rebuild()
    {
        int grade = UserSaves.instance.WallUpgrade;
        if (grade < 0)
        {
            RemoveBuilding();
            if (!damageReceiver.IsDead)
            {
                damageReceiver.TakeDamage(damageReceiver.hp);
            }
            return;
        }

        damageReceiver.SetMaxHP(hpByGrade[grade]);
        ReplaceBuilding(ResourcesLoader.instance.LoadWallPrefabByNumber(grade));
    }

    void OnWallDestroyed()
    {
        int grade = UserSaves.instance.WallUpgrade;
        if (grade >= 0)
        {
            ReplaceBuilding(ResourcesLoader.instance.LoadDestoyedWallPrefabByNumber(grade));
        }
    }

    void ReplaceBuilding(GameObject prefab)
    {
        RemoveBuilding();
        building = Instantiate(prefab, transform);
    }

    void RemoveBuilding()
    {
        if (building != null)
        {
            Destroy(building);
        }
    }
}
