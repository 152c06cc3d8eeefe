/*
 * Runs the shop window, whose three tabs are held in taps in a fixed order: weapons, spells,
 * money. Awake registers the static instance and builds that array. Start selects the tab given by
 * indexSelectedTap and initialises every tab. Closing raises OnCloseShop and updates the meta-game
 * play button. ShopMoneyData keeps per-pack discount cooldowns in UserSaves, and TapMoney shows
 * its packs only once the connection and the purchasing system are ready.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Linq;
using UnityEngine.Purchasing;

public class UIWindowShop : UIWindow
{
    /// <summary>
    /// Set in Awake, so it refers to the most recently awakened shop window.
    /// </summary>
    public static UIWindowShop instance;

    public SpellSlots slots;
    public Button buttonClose;
    public Button buttonAddMoney;
    /// <summary>
    /// The tab index that Start reads: 0 is weapons, 1 is spells and 2 is money, matching the order
    /// of taps built in Awake.
    /// </summary>
    public int indexSelectedTap;
    public TapWeapon weaponTap;
    public HomeWeaponSlot currentWeaponSlot;
    public TapSpells spellsTap;
    public TapMoney moneyTap;
    [HideInInspector]
    public ShopTap[] taps;

    [Tooltip("Какое оружие необхдимо открыть для разлокировки текущего")]
    public AvailableWeapon[] unlockWeaponCondition;
    [Tooltip("Какое заклинание необхдимо открыть для разлокировки текущего")]
    public AvailableSpell[] unlockSpellCondition;
    [Tooltip("Указывает на каком улучшении магазина, какие типы оружия/скилов будут доступны, каждый елемент массива соответствует улучшению магазина, каждый елемент под массива соответсвует оружие которое будет доступно для данного улучшения магазина")]
    public AvailableContent[] unlockedContentByGradeShop;

    public static event Action OnCloseShop;

    [ContextMenu("testupdate")]
    public void testupdate()
    {
        weaponTap.UpdateUI();
    }

    /// <summary>
    /// Indexed by the saved shop upgrade level, so unlockedContentByGradeShop needs an element for
    /// every level from 0 up; for example, upgrade 2 reads the third element.
    /// </summary>
    public AvailableContent currentUnlockedContent { get { return unlockedContentByGradeShop[upgradeShop]; } }
    public int upgradeShop { get { return UserSaves.instance.ShopUpgrade; } }
    void Awake()
    {
        instance = this;
        taps = new ShopTap[] { weaponTap, spellsTap, moneyTap };
    }

    void OnDestroy()
    {
        currentWeaponSlot = null;

        // Touches the meta-game UI only when its instance is present.
        if (UIMetaGame.instance != null)
        {
            UIMetaGame.SetVisableUIMetaGame(true);
        }
    }

    protected override void Start()
    {
        base.Start();

        MoveToCam();
        // The static openers write indexSelectedTap right after MakeWindow returns, before Start
        // runs, so the tab they choose is the one switched on here.
        taps[indexSelectedTap].toggleTap.isOn = true;
        for (int i = 0; i < taps.Length; i++)
        {
            taps[i].Init(this);
        }

        buttonClose.onClick.AddListener(() =>
        {
            // With at least one instanced weapon the play button is enabled and the warning
            // hidden; with none, the warning is shown and play is disabled. When the meta-game UI
            // is absent, neither branch does anything.
            if (UserSaves.instance.CountInstancedWeapon > 0 && UIMetaGame.instance != null)
            {
                UIMetaGame.instance.buttonPlay.interactable = true;
                UIMetaGame.instance.textWarning.enabled = false;
            }
            else if (UIMetaGame.instance != null)
            {
                UIMetaGame.instance.textWarning.enabled = true;
                UIMetaGame.instance.buttonPlay.interactable = false;
            }
            CallBackHideDestoyWindow();
        });

        buttonAddMoney.onClick.AddListener(() =>
        {
            SelectTab(2);
        });
    }

    protected override void HideAndDestoyWindow()
    {
        base.HideAndDestoyWindow();

        // Both close paths, this one and CallBackHideDestoyWindow below, raise OnCloseShop after
        // the base close has run.
        if (OnCloseShop != null) OnCloseShop();
    }

    protected override void CallBackHideDestoyWindow()
    {
        base.CallBackHideDestoyWindow();

        if (OnCloseShop != null) OnCloseShop();
    }

    public void CloseWindow()
    {
        CallBackHideDestoyWindow();
    }

    internal void SelectTab(int index)
    {
        for (int i = 0; i < taps.Length; i++)
        {
            // Only the matching toggle is switched on and the other toggles are left unchanged; an
            // index outside 0 to 2 changes nothing.
            if (index == i) taps[i].toggleTap.isOn = (index == i);
        }
    }

    public static void OpenWindowWithMoneyTab()
    {
        GameObject go = UIFactory.MakeWindow(ID_Window.UIWindowShop);
        var win = go.GetComponent<UIWindowShop>();
        // Index 2 selects the money tab; the weapon-tab opener below uses index 0 in the same way.
        win.indexSelectedTap = 2;
    }
    public static void OpenWindowWithMoneyTab(Action callBack)
    {
        GameObject go = UIFactory.MakeWindow(ID_Window.UIWindowShop, callBack);
        var win = go.GetComponent<UIWindowShop>();
        win.indexSelectedTap = 2;
    }
    public static void OpenWindowBuyWeaponTab(Action callBack)
    {
        GameObject go = UIFactory.MakeWindow(ID_Window.UIWindowShop, callBack);
        var win = go.GetComponent<UIWindowShop>();
        win.indexSelectedTap = 0;
    }

    public void SetInteractibleUI(bool active)
    {
        buttonClose.interactable = active;
        // The alternative close button is optional and is skipped when it is not assigned.
        if (alternativeButtonClose != null) alternativeButtonClose.interactable = active;
        for (int i = 0; i < taps.Length; i++)
        {
            taps[i].toggleTap.interactable = active;
            taps[i].SetInteractibleUI(active);
        }
    }

    /// <summary>
    /// Lists the weapons and spells offered at one shop upgrade level. The Contains helpers cast
    /// the raw int to the enum, so a type of 3 is compared as (ID_Weapon)3.
    /// </summary>
    [Serializable]
    public struct AvailableContent
    {
        public ID_Weapon[] weapons;
        public ID_Spell[] spells;

        public bool ContainsWeapon(int type)
        {
            return weapons.Contains((ID_Weapon)type);
        }

        public bool ContainsSpell(int type)
        {
            return spells.Contains((ID_Spell)type);
        }
    }
    [Serializable]
    public struct AvailableSpell
    {
        public ID_Spell spell;
        public ID_Spell[] necessarySpell;
    }
    [Serializable]
    public struct AvailableWeapon
    {
        public ID_Weapon weapon;
        public ID_Weapon[] necessaryWeapon;
    } 
} 


/// <summary>
/// Inspector data for one money pack and its discount offer. The offer's cooldown state is stored
/// in UserSaves and keyed by discoundedProductID, so every copy of this struct reads and writes the
/// same state.
/// </summary>
[Serializable]
public struct ShopMoneyData
{
    public string name;
    public string titleText;
    public string textRealPrice;
    public Sprite spriteIcon;
    [Tooltip("Сколько денег содержится в пакете")]
    public int amountMoney;
    public IAP_Product_ID product_ID;
    public bool ignoreDiscountSystem;
    [Tooltip("время перезарядки акционного предложения в случае отказа пользователя в минутах")]
    public int minDurationReloadDiscount;
    [Tooltip("время перезарядки акционного предложения в случае принятия предложения пользователем в минутах")]
    public int maxDurationReloadDiscount;
    [Tooltip("Сколько денег датут в акционном предложении")]
    public int discountedAmountMoney;
    [Tooltip("Сколько воскрешений датут в акционном предложении")]
    public int discountedAmountResurrections;
    [Tooltip("Сколько спинов датут в акционном предложении")]
    public int discountedAmountSpins;
    public IAP_Product_ID discoundedProductID;


    //
    // menthods
    //
    string keyMoneyPackDiscountState
    {
        // Example: money_pack_1_discounted gives the key "money_pack_1_discounted accepted", under
        // which the last accept or decline is saved.
        get { return discoundedProductID.ToString() + " accepted"; }
    }

    public string productLocalizedPriceString
    {
        get
        {
            // Looks up the product in the Codeless IAP store listener by the name of product_ID.
            // The placeholder is returned when there is no listener or the product is not found.
            var listener = CodelessIAPStoreListener.Instance;
            if (listener != null)
            {
                Product product = listener.GetProduct(product_ID.ToString());
                if (product != null) return product.metadata.localizedPriceString;
            }

            return "[PRICE_NOT_LOADED]";
        }
    }

    public bool isDiscountReady
    {
        get
        {
            // A pack that ignores the discount system never shows the offer.
            if (ignoreDiscountSystem) return false;

            bool discountAccepted = UserSaves.instance.GetAbstractStringState(keyMoneyPackDiscountState);
            // An accepted offer waits maxDurationReloadDiscount minutes before it returns; a
            // declined one waits minDurationReloadDiscount minutes.
            int minutes = discountAccepted ? maxDurationReloadDiscount : minDurationReloadDiscount;

            long timeSpend = GetTimePoint();
            // Zero means no time point is saved for this pack, which includes IDs without a save
            // slot, so the offer is ready at once.
            if(timeSpend == 0) return true;

            DateTime dateTimeBeginWork = DateTime.FromFileTime(timeSpend);
            DateTime dateTimeMoment = DateTime.Now;
            float timePass = (float)dateTimeMoment.Subtract(dateTimeBeginWork).TotalMinutes;
            // Example: declined with a minimum of 60 and last acted on 45 minutes ago gives 45 >
            // 60, so not ready; after 61 minutes it is ready. The test is strict, so with 0
            // minutes any elapsed time counts.
            return timePass > minutes;
        }
    }

    public void SetResultOfPlayerActions(bool accepted)
    {
        // Saves the accept flag first and then stamps the current time, which starts the cooldown
        // that isDiscountReady chooses.
        UserSaves.instance.SetAbstractStringState(accepted, keyMoneyPackDiscountState);
        SetCurrentTimePoint();
    }

    void SetCurrentTimePoint()
    {
        SetTimePoint(DateTime.Now.ToFileTime());
    }

    void SetTimePoint(long timePoint)
    {
        // Each discounted pack ID listed here has its own save slot; any other ID stores nothing,
        // and GetTimePoint then returns 0 for it.
        if (discoundedProductID == IAP_Product_ID.money_pack_0_discounted)
        {
            UserSaves.instance.TimePointPurchaseSTOCK_0 = timePoint;
        }
        else if(discoundedProductID == IAP_Product_ID.money_pack_1_discounted)
        {
            UserSaves.instance.TimePointPurchaseSTOCK_1 = timePoint;
        }
        else if(discoundedProductID == IAP_Product_ID.money_pack_2_discounted)
        {
            UserSaves.instance.TimePointPurchaseSTOCK_2 = timePoint;
        }
        else if(discoundedProductID == IAP_Product_ID.money_pack_3_discounted)
        {
            UserSaves.instance.TimePointPurchaseSTOCK_3 = timePoint;
        }
        else if(discoundedProductID == IAP_Product_ID.money_pack_5_discounted)
        {
            UserSaves.instance.TimePointPurchaseSTOCK_5 = timePoint;
        }
    }

    long GetTimePoint()
    {
        if (discoundedProductID == IAP_Product_ID.money_pack_0_discounted)
        {
            return UserSaves.instance.TimePointPurchaseSTOCK_0;
        }
        else if (discoundedProductID == IAP_Product_ID.money_pack_1_discounted)
        {
            return UserSaves.instance.TimePointPurchaseSTOCK_1;
        }
        else if (discoundedProductID == IAP_Product_ID.money_pack_2_discounted)
        {
            return UserSaves.instance.TimePointPurchaseSTOCK_2;
        }
        else if (discoundedProductID == IAP_Product_ID.money_pack_3_discounted)
        {
            return UserSaves.instance.TimePointPurchaseSTOCK_3;
        }
        else if (discoundedProductID == IAP_Product_ID.money_pack_5_discounted)
        {
            return UserSaves.instance.TimePointPurchaseSTOCK_5;
        }
        else return 0;
    }
}

/// <summary>
/// The money tab of the shop. It builds one item per pack and wires each item either to a direct
/// IAP purchase or to a button that opens the discount offer. Its content is shown only once the
/// connection and the purchasing system are ready.
/// </summary>
[Serializable]
public class TapMoney : ShopTap
{
    public ShopMoneyData[] moneyPacks;
    public GameObject warningMessageObj;
    public Button buttonCkeckInternet;

    protected override List<GameObject> InstantiateContentTap()
    {
        List<GameObject> goList = new List<GameObject>();

        for (int i = 0; i < moneyPacks.Length; i++)
        {
            GameObject go = GameManager.Instantiate(prefabItem, rootContent);
            go.transform.localScale = new Vector3(1, 1, 1);
            ShopMoneyItem item = go.GetComponent<ShopMoneyItem>();
            ShopMoneyData data = moneyPacks[i];
            UpdateItemState(item, data);
            goList.Add(go);
        }
        return goList;
    }

    protected virtual void UpdateItemState(ShopMoneyItem item, ShopMoneyData data)
    {
        item.imageIcon.sprite = data.spriteIcon;
        item.textTitle.text = data.titleText;
        item.textAmountMoney.text = data.amountMoney.ToString();
        item.textRealPrice.text = data.productLocalizedPriceString;

        // When the discount is due, the IAP button is removed and a plain button opens the
        // discount window. After that window closes and a delay of 1, the item is rebuilt; this
        // normally switches it back to the IAP path, because the offer's cooldown has just
        // started.
        if (data.isDiscountReady)
        {
            item.RemoveIAPButton();
            item.buttonBuy.onClick.RemoveAllListeners();
            item.buttonBuy.onClick.AddListener(() => 
            {
                Debug.Log("here open window discount");
                UIWindowDiscountOffer win = UIFactory.MakeWindow<UIWindowDiscountOffer>(ID_Window.UIWindowDiscountOffer, () => 
                {
                    ExecuteAfterDeley(1, () => { UpdateItemState(item, data); });
                });
                win.Fill(data);
            });
        }
        else
        {
            item.AddIAPButton();
            // Listeners are cleared before new ones are added in both branches, so refreshing the
            // same item again leaves only one handler and a purchase credits amountMoney once.
            item.iapButton.onPurchaseComplete.RemoveAllListeners();
            item.iapButton.onPurchaseFailed.RemoveAllListeners();
            item.iapButton.productId = data.product_ID.ToString();
            item.iapButton.UpdateText();
            item.iapButton.onPurchaseComplete.AddListener((product) =>
            {
                UserSaves.instance.TimePointAnyPurchase = DateTime.Now.ToFileTime();
                UserSaves.instance.Money += data.amountMoney;
                GPS_CloudSaver.PushGameDataToCloud();
            });
            item.iapButton.onPurchaseFailed.AddListener((product, failureReason) =>
            {
                Debug.Log("failure product, reason = " + failureReason);
            });
        }
    }

    protected override void OnEnable()
    {
        warningMessageObj.SetActive(false);
        // If purchasing is already initialised, the base enable runs at once. Otherwise
        // TryEnableTab checks the connection, and the retry button runs that check again,
        // disabling itself until a result comes back.
        if (IAP_Manager.initializationComplete)
        {
            base.OnEnable();
        }
        else
        {
            TryEnableTab();
            // This listener is added on every enable; OnDisable removes all listeners, so only one
            // is registered at a time.
            buttonCkeckInternet.onClick.AddListener(() => 
            {
                buttonCkeckInternet.interactable = false;
                TryEnableTab();
            });
        }
    }

    void TryEnableTab()
    {
        Debug.Log("TryEnableTab");
        GeneralManager.ShowProcessingScreen();
        // Online with purchasing ready: hide the warning and run the base enable. Online without
        // it: try to initialise purchasing, then do the same on success, or show the warning and
        // re-enable retry on failure. Offline: show the warning and re-enable retry. Each branch
        // hides the processing screen.
        InternetTools.CheckInternet((success) =>
        {
            if (success)
            {
                if (IAP_Manager.initializationComplete)
                {
                    warningMessageObj.SetActive(false);
                    GeneralManager.HideProcessingScreen();
                    // Inside the lambda, base.OnEnable calls ShopTap's version, not this override,
                    // so it does not start another TryEnableTab.
                    base.OnEnable();
                    Debug.Log("all ready");
                }
                else
                {
                    Debug.Log("try init IAP");
                    IAP_Manager.TryInitializePurchasing((sucessInitIAP) =>
                    {
                        if (sucessInitIAP)
                        {
                            warningMessageObj.SetActive(false);
                            GeneralManager.HideProcessingScreen();
                            base.OnEnable();
                            Debug.Log("success init iap");
                        }
                        else
                        {
                            buttonCkeckInternet.interactable = true;
                            warningMessageObj.SetActive(true);
                            GeneralManager.HideProcessingScreen();
                            Debug.Log("fail init iap");
                        }
                    });
                    warningMessageObj.SetActive(true);
                }
            }
            else
            {
                buttonCkeckInternet.interactable = true;
                warningMessageObj.SetActive(true);
                GeneralManager.HideProcessingScreen();
                Debug.Log("failed inet");
            }
        });
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        warningMessageObj.SetActive(false);
        buttonCkeckInternet.onClick.RemoveAllListeners();
    }
}
