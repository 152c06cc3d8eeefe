using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The shop building of the base: its button opens the shop window, its upgrade button raises the
/// shop grade (which unlocks the shop's content). An upgrade is paid from the money; without
/// enough money the shop opens on the coins tab while isOpenShopIfNotMoney is set.
/// </summary>
public class Shop : MonoBehaviour
{
    public static Shop instance;

    public Button buttonShop;
    public Button buttonUpgrade;
    public Text textPrice;

    [Tooltip("The building's UI of the base, hidden in the game play")]
    public GameObject uiMetaGame;

    [Tooltip("Price of each shop upgrade: element i takes the shop from grade i to grade i + 1")]
    public int[] pricesUpgrade;

    public bool isOpenShopIfNotMoney = true;

    int grade { get { return UserSaves.instance.ShopUpgrade; } }

    /// <summary>
    /// The last grade is the save's maximum or the last one with a price, whichever comes first.
    /// </summary>
    bool isMaxGrade { get { return grade >= UserSave.maxIndexShopUpgrade || grade >= pricesUpgrade.Length; } }

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        buttonShop.onClick.AddListener(OnClickButtonShop);
        buttonUpgrade.onClick.AddListener(OnClickButtonUpgrade);
        UserSaves.instance.OnChangeShopGrade += OnChangeShopGrade;
        UpdateUI();
    }

    void OnDestroy()
    {
        UserSaves.instance.OnChangeShopGrade -= OnChangeShopGrade;
    }

    public void SetVisableUIMetaGame(bool active)
    {
        uiMetaGame.SetActive(active);
    }

    void OnClickButtonShop()
    {
        MusicBox.PlaySoundClick();
        CameraController.instance.SetPaused(true);
        UIMetaGame.SetVisableUIMetaGame(false);
        UIFactory.MakeWindow(ID_Window.UIWindowShop, () => { CameraController.instance.SetPaused(false); });
    }

    void OnClickButtonUpgrade()
    {
        MusicBox.PlaySoundClick();

        int price = pricesUpgrade[grade];
        if (UserSaves.instance.Money >= price)
        {
            UserSaves.instance.Money -= price;
            UserSaves.instance.ShopUpgrade = grade + 1;
            MusicBox.PlaySoundUp();
        }
        else if (isOpenShopIfNotMoney)
        {
            OpenShopWithMoneyTab();
        }
    }

    /// <summary>
    /// For a purchase in the base without enough money: the base's UI hides while the shop is
    /// open on the coins tab; the shop shows it again when it closes.
    /// </summary>
    public static void OpenShopWithMoneyTab()
    {
        CameraController.instance.SetPaused(true);
        UIMetaGame.SetVisableUIMetaGame(false);
        UIWindowShop.OpenWindowWithMoneyTab(() => { CameraController.instance.SetPaused(false); });
    }

    void OnChangeShopGrade(int newGrade)
    {
        UpdateUI();
    }

    /// <summary>
    /// At the last grade the upgrade button is hidden.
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
