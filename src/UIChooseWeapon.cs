/*
 * Shows a grid of selectable weapons and turns a click into one of three outcomes. Init spawns one
 * item per requested weapon, marks each as not owned or not affordable, and orders the items by
 * lock state. Each item's button routes to OnClickAtWeapon, which either raises OnSelectWeapon and
 * charges the price, or closes this window and opens a shop tab.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class UIChooseWeapon : UIWindow
{
    public ConfigWeaponsList weaponsConfig;
    public Transform contentRoot;

    public GameObject prefabItem;
    public Button buttonClose;
    public int maxCountColumn = 4;
    public Image window;

    /// <summary>
    /// Raised with the weapon and its configured price before that price is taken, so handlers run
    /// while the player still holds the money.
    /// </summary>
    public event Action<ID_Weapon, int> OnSelectWeapon;

    private GridLayoutGroup uiGrid;

    private void Awake()
    {
        buttonClose.onClick.AddListener(() => { CallBackHideDestoyWindow(); });
    }

    public void Init(params ID_Weapon[] availableWeaponsForChoose)
    {
        uiGrid = GetComponentInChildren<GridLayoutGroup>();
        // The column count is the number of weapons capped at maxCountColumn: 6 weapons with the
        // default 4 give 4 columns, and 2 weapons give 2.
        uiGrid.constraintCount = Mathf.Min(availableWeaponsForChoose.Length, maxCountColumn);

        var listSpawned = new List<SelectableWeaponElement>();

        for (int w = 0; w < availableWeaponsForChoose.Length; w++)
        {
            // Declared inside the loop so each button's lambda captures its own weapon rather than
            // the last one.
            var typeWeapon = availableWeaponsForChoose[w];
            var go = Instantiate(prefabItem, contentRoot);
            var item = go.GetComponent<SelectableWeaponElement>();

            item.Fill(weaponsConfig.DictWeapons[typeWeapon].sprite,
                weaponsConfig.DictWeapons[typeWeapon].price.price);

            listSpawned.Add(item);
                      
            // An upgrade level of -1 marks a weapon as not owned; affordability is checked only
            // for owned weapons.
            if(UserSaves.instance.GetWeaponUpgrade(typeWeapon) == -1)
            {
                item.DisableWeaponWithPrice();
            }           
            else if(weaponsConfig.DictWeapons[typeWeapon].price.EnoughForPurchase == false)
            {
                item.WeaponBrightDown();
            }

            item.button.onClick.AddListener(() => { OnClickAtWeapon(typeWeapon); });
        }

        // OrderBy is a stable ascending sort, so items with equal lockedState keep their input
        // order; SetSiblingIndex then applies that order to the layout.
        listSpawned = listSpawned.OrderBy(a => a.lockedState).ToList();        
        for(int i = 0; i < listSpawned.Count; i++)
        {
            listSpawned[i].transform.SetSiblingIndex(i);
        }

        // The background goes first so it is drawn behind, and the close button goes last so it is
        // drawn on top, even if the reordering above shifted them.
        window.transform.SetAsFirstSibling();
        buttonClose.transform.SetAsLastSibling();
    }

    private void OnClickAtWeapon(ID_Weapon type)
    {
        // These branches match Init's marking: not owned opens the buy-weapon tab, affordable
        // selects and pays, and unaffordable opens the money tab. The meta-game UI stays hidden
        // until the shop's callback reactivates it.
        if(UserSaves.instance.GetWeaponUpgrade(type) == -1)
        {
            Destroy(gameObject);
            UIMetaGame.instance.gameObject.SetActive(false);
            UIWindowShop.OpenWindowBuyWeaponTab(() => { UIMetaGame.instance.gameObject.SetActive(true); });
            HideAndDestoyWindow();
        }
        else if (weaponsConfig.DictWeapons[type].price.EnoughForPurchase == true 
            && UserSaves.instance.GetWeaponUpgrade(type) != -1)
        {
            OnSelectWeapon?.Invoke(type, weaponsConfig.DictWeapons[type].price.price);
            weaponsConfig.DictWeapons[type].price.TakePaid();
            CallBackHideDestoyWindow();
        }
        else if(weaponsConfig.DictWeapons[type].price.EnoughForPurchase == false
            && UserSaves.instance.GetWeaponUpgrade(type) != -1)
        {
            Destroy(gameObject);
            UIMetaGame.instance.gameObject.SetActive(false);
            UIWindowShop.OpenWindowWithMoneyTab(() => { UIMetaGame.instance.gameObject.SetActive(true); });
            HideAndDestoyWindow();
        }
    }
}
