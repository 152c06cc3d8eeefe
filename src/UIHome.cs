using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Upgrade button of the home in the base. An upgrade is paid from the money; without enough
/// money the shop opens on the coins tab.
/// </summary>
public class UIHome : MonoBehaviour
{
    public static UIHome instance;

    public Button buttonUpgrade;
    public Text textPrice;

    [Tooltip("Price of each home upgrade: element i takes the home from grade i to grade i + 1")]
    public int[] pricesUpgrade;

    int grade { get { return UserSaves.instance.HomeUpgrade; } }

    /// <summary>
    /// The last grade is the save's maximum or the last one with a price, whichever comes first.
    /// </summary>
    bool isMaxGrade { get { return grade >= UserSave.maxIndexHomeUpgrade || grade >= pricesUpgrade.Length; } }

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        buttonUpgrade.onClick.AddListener(OnClickButtonUpgrade);
        UserSaves.instance.OnChangeHomeGrade += OnChangeHomeGrade;
        UpdateUI();
    }

    void OnDestroy()
    {
        UserSaves.instance.OnChangeHomeGrade -= OnChangeHomeGrade;
    }

    void OnClickButtonUpgrade()
    {
        MusicBox.PlaySoundClick();

        int price = pricesUpgrade[grade];
        if (UserSaves.instance.Money >= price)
        {
            UserSaves.instance.Money -= price;
            UserSaves.instance.HomeUpgrade = grade + 1;
            MusicBox.PlaySoundUp();
        }
        else
        {
            Shop.OpenShopWithMoneyTab();
        }
    }

    void OnChangeHomeGrade(int newGrade)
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
            textPrice.text = pricesUpgrade[grade].ToString();
        }
    }
}
