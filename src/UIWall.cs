using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Upgrade button of the wall in the base. An upgrade is paid from the money; without enough
/// money the shop opens on the coins tab.
/// </summary>
public class UIWall : MonoBehaviour
{
    public static UIWall instance;

    public Button buttonUpgrade;
    public Text textPrice;

    [Tooltip("Price of each wall upgrade: element i takes the wall to grade i (element 0 builds it from grade -1, no wall)")]
    public int[] pricesUpgrade;

    int grade { get { return UserSaves.instance.WallUpgrade; } }

    /// <summary>
    /// The last grade is the save's maximum or the last one with a price, whichever comes first.
    /// </summary>
    bool isMaxGrade { get { return grade >= UserSave.maxIndexWallUpgrade || grade + 1 >= pricesUpgrade.Length; } }

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        buttonUpgrade.onClick.AddListener(OnClickButtonUpgrade);
        UserSaves.instance.OnChangeWallGrade += OnChangeWallGrade;
        UpdateUI();
    }

    void OnDestroy()
    {
        UserSaves.instance.OnChangeWallGrade -= OnChangeWallGrade;
    }

    void OnClickButtonUpgrade()
    {
        MusicBox.PlaySoundClick();

        int price = pricesUpgrade[grade + 1];
        if (UserSaves.instance.Money >= price)
        {
            UserSaves.instance.Money -= price;
            UserSaves.instance.WallUpgrade = grade + 1;
            MusicBox.PlaySoundUp();
        }
        else
        {
            Shop.OpenShopWithMoneyTab();
        }
    }

    void OnChangeWallGrade(int newGrade)
    {
        UpdateUI();
    }

    /// <summary>
    /// At the last grade the button is hidden.
    /// </summary>
    void UpdateUI()
    {
        buttonUpgrade.gameObject.SetActive(!isMaxGrade);
        if (!isMaxGrade)
        {
            textPrice.text = pricesUpgrade[grade + 1].ToString();
        }
    }
}
