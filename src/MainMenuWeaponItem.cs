/*
 * Shows one weapon slot in the menu. Assigning WeaponInSlot reads the weapon's sprite, title and
 * saved upgrade grade, then fills the current and next damage and radius bars, the next price and
 * a grade bar. The buy button calls UpgradeWeapon, which either pays, saves the next grade and
 * redraws, or opens the shop window when funds are short. Other setters handle colors, item count,
 * unlock level and bar positions. priority turns the unlock text state and item count into a sort
 * key.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainMenuWeaponItem : MonoBehaviour
{
    private const string idDescriptionForUnlock = "NeedUpgradeShop";
    public Button buttonBuy;
    public Button buttonAdd;
    public Image buttonNoActiv;
    [HideInInspector]
    public Image imageButtonBuy;
    public Image bgBarDamage;
    public Image barNextDamage;
    public Image barDamage;
    public Text textDamage;
    public Image iconBarDamage;
    public Image bgBarRadius;
    public Image barRadius;
    public Image barNextRadius;
    public Text textRadius;
    public Image iconBarRadius;

    public Image imageIcon;
    public Image imageLock;
    public Image imageBGIcon;
    public Image imageBGItem;
    public Image imageCoinOnButton;

    public Text priceButtonBuy;
    public Text textCountSpells;
    public Text textName;
    public Text textPriceForAdd;
    public Text textOnButtonBuy;
    public Text textDescriptionForUnlock;
    public UIBarTiles barGrade;

    [SerializeField]
    private string TitleTextID;
    public int levelShopForUnlockThis = 0;
    [HideInInspector]
    public int countItems = 0;

    [HideInInspector]
    public bool isLocked;
    public int indexTypeItem;

    [SerializeField]
    private GameObject m_LayoutContainer;

    private RectTransform m_RectTransform;
    private RectTransform m_ParentRectTransform;

    private bool m_IsVisible = true;

    /// <summary>
    /// The text is resolved through LocalizationFacade on every read, so it follows the current
    /// language.
    /// </summary>
    public string TitleText { get { return LocalizationFacade.GetTextById(TitleTextID); } }
    /// <summary>
    /// Adds an offset by state: +100 when the unlock text is hidden and there are no items, +200
    /// when it is shown with items, +300 when it is shown with no items, and nothing when it is
    /// hidden with items. For example, levelShopForUnlockThis of 4 with the text shown and no items
    /// gives 304.
    /// </summary>
    public int priority
    {
        get
        {
            if (textDescriptionForUnlock.enabled == false && countItems == 0)
                return levelShopForUnlockThis + 100;
            else if (textDescriptionForUnlock.enabled == true && countItems > 0)
                return levelShopForUnlockThis + 200;
            else if (textDescriptionForUnlock.enabled == true && countItems == 0)
                return levelShopForUnlockThis + 300;

            return levelShopForUnlockThis;
        }
    }

    private ID_Weapon weaponInSlot;
    /// <summary>
    /// Write-only; each assignment redraws the whole item through SetWeaponData.
    /// </summary>
    public ID_Weapon WeaponInSlot
    {
        set
        {
            weaponInSlot = value;
            SetWeaponData(weaponInSlot);
        }
    }
    private int weaponUpgrade;
    [SerializeField]
    public WeaponUpgrades[] weapons;

    private void Awake()
    {
        // The buy button's target graphic must be an Image, or this cast throws
        // InvalidCastException.
        imageButtonBuy = (Image)buttonBuy.targetGraphic;
        m_RectTransform = GetComponent<RectTransform>();
        buttonBuy.onClick.AddListener(UpgradeWeapon);
    }

    public void SetItemColor(Color colorIcon, Color colorBgIcon, Color colorBGItem)
    {
        imageIcon.color = colorIcon;
        imageBGIcon.color = colorBgIcon;
        imageBGItem.color = colorBGItem;
    }
    public void SetItemColor(Color color)
    {
        imageIcon.color = color;
        imageBGIcon.color = color;
        imageBGItem.color = color;
    }

    public void SetCountItems(int count)
    {
        countItems = count;
        textCountSpells.text = count.ToString();
    }

    public void SetLevelForUnlock(int number)
    {
        levelShopForUnlockThis = number;       
        // The localized template is expected to hold a {0} placeholder, which receives the unlock
        // level number.
        textDescriptionForUnlock.text = string.Format(LocalizationFacade.GetTextById(idDescriptionForUnlock), number);
    }

    public void SetDamageBarLocPos(Vector3 pos)
    {
        bgBarDamage.transform.localPosition = pos;
    }

    public void SetRadiusBarLocPos(Vector3 pos)
    {
        bgBarRadius.transform.localPosition = pos;
    }

    private int GetContentGrade(int id)
    {
        return UserSaves.instance.GetWeaponUpgrade((ID_Weapon)id);
    }
    /// <summary>
    /// weapons is indexed by the ID_Weapon value and upgrades by grade. A weapon's upgrades array
    /// needs an entry at grade + 1 whenever the saved grade is below
    /// UserSave.maxIndexWeaponUpgrade.
    /// </summary>
    private void SetWeaponData(ID_Weapon id)
    {
        imageIcon.sprite = weapons[(int)id].spriteIcon;
        textName.text = weapons[(int)id].TitleText;
        weaponUpgrade = GetContentGrade((int)id);
        // At or above the top grade there is no next step. The buy button is swapped for the
        // inactive one, the next-value bars become fully transparent and the damage and radius
        // texts are cleared.
        if (weaponUpgrade >= UserSave.maxIndexWeaponUpgrade)
        {
            buttonBuy.gameObject.SetActive(false);
            buttonNoActiv.gameObject.SetActive(true);
            Color newColor = barNextRadius.GetComponent<Image>().color;
            newColor.a = 0f;
            barNextRadius.GetComponent<Image>().color = newColor;
            Color newColor1 = barNextDamage.GetComponent<Image>().color;
            newColor1.a = 0f;
            barNextDamage.GetComponent<Image>().color = newColor1;
            textDamage.text = string.Empty;
            textRadius.text = string.Empty;
        }
        else
        {
            Debug.Log(weaponUpgrade + " " + weapons[(int)id].upgrades.Length);
            // The next grade supplies the preview bars, texts and price, and the current grade
            // supplies the solid bars.
            barNextDamage.fillAmount = weapons[(int)id].upgrades[weaponUpgrade + 1].fillAmountDamageBar;
            barNextRadius.fillAmount = weapons[(int)id].upgrades[weaponUpgrade + 1].fillAmountRadiusBar;
            textDamage.text = weapons[(int)id].upgrades[weaponUpgrade + 1].textDamage;
            textRadius.text = weapons[(int)id].upgrades[weaponUpgrade + 1].textRadius;
            textPriceForAdd.text = weapons[(int)id].upgrades[weaponUpgrade + 1].price.price.ToString();
            barDamage.fillAmount = weapons[(int)id].upgrades[weaponUpgrade].fillAmountDamageBar;
            barRadius.fillAmount = weapons[(int)id].upgrades[weaponUpgrade].fillAmountRadiusBar;
            Debug.Log(weaponUpgrade);
        }
        // Each grade fills 0.2 of the bar, so grade 3 gives 0.6 and grade 5 fills it completely.
        barGrade.FillAmount = weaponUpgrade * 0.2f;
    }

    /// <summary>
    /// There are three outcomes. If the next grade is affordable, it is bought. If it is not
    /// affordable, the meta UI and this item are hidden and the shop window opens. Otherwise the
    /// buy button is made non-interactable.
    /// </summary>
    private void UpgradeWeapon()
    {
        if (weaponUpgrade <= UserSave.maxIndexWeaponUpgrade && weapons[(int)weaponInSlot].upgrades[weaponUpgrade + 1].price.EnoughForPurchase)
        {
            // SetWeaponData reloads weaponUpgrade from UserSaves, so the new grade must be saved
            // before the redraw.
            UserSaves.instance.SetWeaponUpgrade(weaponInSlot, weaponUpgrade + 1);
            weapons[(int)weaponInSlot].upgrades[weaponUpgrade+1].price.TakePaid();
            SetWeaponData(weaponInSlot);
        }
        else if (!weapons[(int)weaponInSlot].upgrades[weaponUpgrade + 1].price.EnoughForPurchase)
        {
            UIMetaGame.instance.gameObject.SetActive(false);
            gameObject.SetActive(false);
            // The callback passed to the shop reactivates this item. indexSelectedTap is then set
            // to 2 on the new window.
            GameObject newWindow = UIFactory.MakeWindow(ID_Window.UIWindowShop, () => { gameObject.SetActive(true); });
            UIWindowShop windowShop = newWindow.GetComponent<UIWindowShop>();
            windowShop.indexSelectedTap = 2;
        }
        else
        {
            buttonBuy.interactable = false;
        }
    }
}
