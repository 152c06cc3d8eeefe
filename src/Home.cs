using UnityEngine;

/// <summary>
/// The home: the zombies' last target, holder of the weapon slots. Its building is the prefab of
/// the current home grade, replaced when the grade changes.
/// </summary>
public class Home : MonoBehaviour
{
    public static Home instance;

    public DamageReceiver damageReceiver;
    public HomeWeaponSlot firstWeaponSlot;
    public HomeWeaponSlot secondWeaponSlot;

    GameObject building;

    void Awake()
    {
        instance = this;

        UserSaves.instance.OnChangeHomeGrade += OnChangeHomeGrade;
        GamePlayManager.instance.OnGameStarting += Resurrection;
        GamePlayManager.instance.OnEnterToMetaGame += Resurrection;
    }

    void Start()
    {
        ReplaceBuilding(UserSaves.instance.HomeUpgrade);
    }

    void OnDestroy()
    {
        UserSaves.instance.OnChangeHomeGrade -= OnChangeHomeGrade;
        GamePlayManager.instance.OnGameStarting -= Resurrection;
        GamePlayManager.instance.OnEnterToMetaGame -= Resurrection;
    }

    /// <summary>
    /// Full health again; also done at the start of each level and on the way back to the base.
    /// </summary>
    public void Resurrection()
    {
        damageReceiver.Resurrect();
    }

    void OnChangeHomeGrade(int grade)
    {
        ReplaceBuilding(grade);
    }

    void ReplaceBuilding(int grade)
    {
        if (building != null)
        {
            Destroy(building);
        }
        building = Instantiate(ResourcesLoader.instance.LoadHomeUpgradePrefabByID((ID_HomeGrade)grade), transform);
    }
}
