/*
 * Drives the shop the way a player would. Each test seeds the save through UserSaves.instance,
 * boots the hub with BootHub and the weapons it should offer, presses real controls with Kit.Click
 * and advances time with Host.Frame or Host.Run. It then asserts on the save, the window's tabs
 * and rows, and the hub. Save values are set before BootHub because the shop reads them when it
 * builds its rows. Opening is checked one frame after the click, and a close gets 0.6 s before the
 * window must be gone and the hub restored.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static ShopKit;

public class ShopTests : GameTest
{
    static UserSaves Save => UserSaves.instance;

    // ---- 1. Opening and tabs ----
    [Fact]
    public void WeaponSlotOpensShopOnWeaponsTabOneTabStaysOnAlternativeCloseCloses()
    {
        BootHub(ID_Weapon.Gun, ID_Weapon.Gun2);
        // Opening from the slot shows the weapons tab with the slot panel (additionalWindows[0]),
        // pauses the game and hides both the hub and the slot.
        Kit.Click(Slot.button);
        Host.Frame();
        Assert.True(Win.weaponTap.enabled && Win.weaponTap.additionalWindows[0].activeSelf && Paused);
        Assert.False(Hub.gameObject.activeSelf || Slot.gameObject.activeSelf);
        Kit.Click(Win.spellsTap.toggleTap);
        // After the click exactly one tap is on: the spells tap, at index 1 of Win.taps, with both
        // its toggle and its enabled flag following the choice.
        Assert.Equal(new[] { false, true, false }, Win.taps.Select(t => t.toggleTap.isOn));
        Assert.Equal(new[] { false, true, false }, Win.taps.Select(t => t.enabled));
        int closed = 0;
        // OnCloseShop is static, so the counter is attached after opening and counts only this
        // close.
        UIWindowShop.OnCloseShop += () => closed++;
        Kit.Click(Win.alternativeButtonClose);
        Host.Run(0.6f);
        Assert.Equal(1, closed);
        Assert.Null(Kit.Find<UIWindowShop>());
        Assert.True(Hub.gameObject.activeSelf && Slot.gameObject.activeSelf && !Paused);
    }

    [Fact]
    public void HubShopLocksAndUnlocksItsUiAndCloseButtonEnablesPlayForPlacedWeapon()
    {
        Save.AddInstancedWeapon(ID_Weapon.Gun, ID_SlotWeapon.FirstSlot);
        BootHub(ID_Weapon.Gun);
        // The prefab's slot panel is switched on first, so the check below proves the shop hides
        // the panel itself when opened from the hub, whatever the prefab's state.
        Resources.Load<UIWindowShop>("UI/Shop").weaponTap.additionalWindows[0].SetActive(true);
        Kit.Click(Hub.buttonShop);
        Host.Frame();
        Assert.True(Win.weaponTap.enabled && !Win.weaponTap.additionalWindows[0].activeSelf);
        Assert.DoesNotContain(Rows(Win.weaponTap), r => r.buttonGetWeapon.gameObject.activeSelf);
        // Passing true also collects controls on inactive objects, so the lock check covers every
        // Selectable in the rows, visible or not.
        var controls = new Selectable[] { Win.buttonClose, Win.alternativeButtonClose }.Concat(Win.taps.Select(t => t.toggleTap))
            .Concat(Rows(Win.weaponTap).SelectMany(r => r.GetComponentsInChildren<Selectable>(true))).ToArray();
        Win.SetInteractibleUI(false);
        Assert.DoesNotContain(controls, c => c.interactable);
        Win.SetInteractibleUI(true);
        // Unlocking does not simply enable everything: row 1 can be bought, while row 2 (the
        // Shotgun, which needs Gun2 first) stays off.
        Assert.True(Win.buttonClose.interactable && Win.weaponTap.toggleTap.interactable && Row(Win.weaponTap, 1).buttonBuy.interactable);
        Assert.False(Row(Win.weaponTap, 2).buttonBuy.interactable);
        // Play is forced off so the close has something to restore: with Gun in the first slot,
        // closing turns Play back on and hides the warning.
        Hub.buttonPlay.interactable = false;
        int closed = 0;
        UIWindowShop.OnCloseShop += () => closed++;
        Kit.Click(Win.buttonClose);
        Host.Run(0.6f);
        Assert.True(closed == 1 && Hub.buttonPlay.interactable && !Hub.textWarning.enabled && !Paused);
        Assert.Null(Kit.Find<UIWindowShop>());
    }

    [Fact]
    public void HubCoinsButtonAndLevelMapOpenShopOnTheTabAsked()
    {
        BootHub();
        Kit.Click(Hub.buttonAddCoins);
        Host.Frame();
        Assert.True(Win.moneyTap.enabled && Win.moneyTap.toggleTap.isOn && !Win.weaponTap.enabled);
        Kit.Click(Win.buttonClose);
        Host.Run(0.6f);
        Kit.Click(Hub.buttonMap);
        Host.Frame();
        // The level map's own shop button opens the weapons tab instead, and it also pauses the
        // game.
        Kit.Click(Kit.Find<UILevelMap>().buttonShop);
        Host.Frame();
        Assert.True(Win.weaponTap.enabled && Win.weaponTap.toggleTap.isOn && !Win.moneyTap.enabled && Paused);
    }

    // ---- 2. The weapons tab ----
    [Fact]
    public void WeaponsTabListsSlotWeaponsOpensForPriceAndEquipsInPlaceOfOldOne()
    {
        Save.Money = 1000;
        Save.SetWeaponUpgrade(ID_Weapon.Gun, 1);
        Save.AddInstancedWeapon(ID_Weapon.Gun, ID_SlotWeapon.FirstSlot);
        BootHub(ID_Weapon.Gun, ID_Weapon.Gun2, ID_Weapon.Shotgun);
        Kit.Click(Slot.button);
        Host.Frame();
        var tap = Win.weaponTap;
        // tap.Items and the row layout keep different orders (ids 2, 1, 0 against indexTypeItem 0,
        // 2, 1), so rows are looked up by index, not by position.
        Assert.Equal(new[] { 2, 1, 0 }, tap.Items.Select(i => i.id));
        Assert.Equal(new[] { 0, 2, 1 }, Rows(tap).Select(r => r.indexTypeItem));
        var gun2 = Row(tap, 1);
        // Opening Gun2 takes its price from the save (1000 → 900) and moves its level from -1, the
        // locked mark, to 0.
        Kit.Click(gun2.buttonBuy);
        Assert.Equal((900, 0), (Save.Money, Save.GetWeaponUpgrade(ID_Weapon.Gun2)));
        var old = Slot.instancedWeapon;
        // Getting the weapon destroys the old instance; old == null uses Unity's equality, which
        // is true for a destroyed object. The save still counts one placed weapon, now Gun2.
        Kit.Click(gun2.buttonGetWeapon);
        Host.Frame();
        Assert.True(old == null && Slot.instancedWeapon && Slot.instancedWeaponID == ID_Weapon.Gun2);
        Assert.Equal(1, Save.CountInstancedWeapon);
        Assert.Equal(ID_Weapon.Gun2, Save.GetInstancedWeaponForSlot(Slot.id));
        Assert.Equal("50", tap.additionalWindows[0].GetComponent<ActiveWeaponSlot>().upgradeCost.text); // Gun2's, not the last row's
        Assert.True(Hub.buttonPlay.interactable && !Hub.textWarning.enabled);
    }

    [Fact]
    public void SlotPanelShowsPlacedWeaponUpgradesItToMaxAndTakesItOff()
    {
        Save.Money = 1000;
        Save.AddInstancedWeapon(ID_Weapon.Gun, ID_SlotWeapon.FirstSlot);
        BootHub(ID_Weapon.Gun);
        Kit.Click(Slot.button);
        Host.Frame();
        var panel = Win.weaponTap.additionalWindows[0].GetComponent<ActiveWeaponSlot>();
        Assert.Equal("Gun", panel.nameWeapon.GetComponent<TranslatableUIText>().id);
        Assert.Equal((.2f, .5f, "50"), (panel.barDamage.fillAmount, panel.barNextDamage.fillAmount, panel.upgradeCost.text));
        // Two upgrades take Gun from level 0 to 2 for 110 in all (50, then 60: 1000 → 890). At the
        // top level the next-damage preview is empty and the update button hides.
        Kit.Click(panel.buttonUpdate);
        Kit.Click(panel.buttonUpdate);
        Assert.Equal((2, 890), (Save.GetWeaponUpgrade(ID_Weapon.Gun), Save.Money));
        Assert.Equal((.8f, 0f), (panel.barDamage.fillAmount, panel.barNextDamage.fillAmount));
        Assert.False(panel.buttonUpdate.gameObject.activeSelf);
        // Taking the weapon off clears the save and the slot, switches Play off and shows the
        // empty-slot text.
        Kit.Click(panel.buttonTakeOff);
        Assert.Equal(0, Save.CountInstancedWeapon);
        Assert.False(Slot.isContainsWeapon || Hub.buttonPlay.interactable);
        Assert.Equal("id_slotIsClean", panel.nameWeapon.GetComponent<TranslatableUIText>().id);
    }

    [Fact]
    public void WeaponWithoutPrerequisiteNamesItAndShortMoneySwitchesToCoinsTab()
    {
        BootHub(ID_Weapon.Gun, ID_Weapon.Gun2, ID_Weapon.Shotgun);
        Kit.Click(Slot.button);
        Host.Frame();
        var shotgun = Row(Win.weaponTap, 2);
        Assert.Equal("id_needOpenGun2", shotgun.textDescriptionForUnlock.GetComponent<TranslatableUIText>().id);
        Assert.False(shotgun.buttonBuy.interactable);
        // Without enough money, buying Gun2 switches to the coins tab and leaves Gun2 locked at
        // -1.
        Kit.Click(Row(Win.weaponTap, 1).buttonBuy);
        Assert.True(Win.moneyTap.toggleTap.isOn && !Win.weaponTap.enabled);
        Assert.Equal(-1, Save.GetWeaponUpgrade(ID_Weapon.Gun2));
    }

    [Fact]
    public void RowScrolledOutOfViewHidesItsContents()
    {
        BootHub();
        Kit.Click(Hub.buttonShop);
        Host.Frame();
        var content = Rows(Win.weaponTap)[0].transform.Find("m_LayoutContainer").gameObject;
        Assert.True(content.activeSelf);
        // Moving the content 500 units up takes the first row out of view, and a frame later its
        // layout container is off. Moving it back to 50 shows the container again, so visibility
        // is re-evaluated each frame.
        Win.weaponTap.rootContent.localPosition = new Vector3(0f, 500f, 0f);
        Host.Frame();
        Assert.False(content.activeSelf);
        Win.weaponTap.rootContent.localPosition = new Vector3(0f, 50f, 0f);
        Host.Frame();
        Assert.True(content.activeSelf);
    }

    // ---- 3. The spells tab ----
    [Fact]
    public void SpellIsOpenedUpgradedChargedAndTakenIntoBattle()
    {
        Save.Money = 1000;
        BootHub();
        Kit.Click(Hub.buttonShop);
        Host.Frame();
        Kit.Click(Win.spellsTap.toggleTap);
        var tap = Win.spellsTap;
        // Row 0 is TNT. The first press opens it for 30 (→ 970, level 0), and the second upgrades
        // it for 50 (→ 920, level 1).
        Kit.Click(Row(tap, 0).buttonBuy);
        Assert.Equal((970, 0), (Save.Money, Save.GetSpellUpgrade(ID_Spell.TNT)));
        Kit.Click(Row(tap, 0).buttonBuy);
        Assert.Equal((920, 1), (Save.Money, Save.GetSpellUpgrade(ID_Spell.TNT)));
        // Opening FireJar and adding one charge cost 35 together (920 → 885).
        Kit.Click(Row(tap, 1).buttonBuy);
        Kit.Click(Row(tap, 1).buttonAdd);
        Assert.Equal((885, 1), (Save.Money, Save.GetCountSpells(ID_Spell.FireJar)));
        int raised = 0;
        Save.OnChangeSelectedSpells += s => raised++;
        // Taking FireJar appends it after the already selected TNT, raises the event once and puts
        // FireJar's config sprite into battle slot 1.
        Kit.Click(Row(tap, 1).buttonGetSpellInBatte);
        Assert.Equal(new[] { ID_Spell.TNT, ID_Spell.FireJar }, Save.SelectedSpells);
        Assert.Equal(1, raised);
        Assert.Same(Config.spells[1].sprite, Win.slots.slots[1].imageIcon.sprite);
    }

    [Fact]
    public void DraggedSpellDropsIntoSlotUnlessLockedWithoutCharges()
    {
        Save.SetSpellUpgrade(ID_Spell.FireJar, 0);
        BootHub();
        Kit.Click(Hub.buttonShop);
        Host.Frame();
        Kit.Click(Win.spellsTap.toggleTap);
        Host.Frame();
        var slot = Win.slots.slots[0].gameObject;
        // Dropping row 2, neither opened nor charged, changes nothing. Dropping FireJar replaces
        // TNT, so an opened spell drops even without charges.
        Host.Drag(Row(Win.spellsTap, 2).GetComponentInChildren<SpellDragController>().gameObject, Vector2.zero, slot);
        Assert.Equal(new[] { ID_Spell.TNT }, Save.SelectedSpells);
        Host.Drag(Row(Win.spellsTap, 1).GetComponentInChildren<SpellDragController>().gameObject, Vector2.zero, slot);
        Assert.Equal(new[] { ID_Spell.FireJar }, Save.SelectedSpells);
        Assert.Same(Config.spells[1].sprite, Win.slots.slots[0].imageIcon.sprite);
    }

    // ---- 4. The coins tab ----
    static ShopMoneyItem[] OpenCoins()
    {
        // Opens the coins tab and polls until its content is active with at least one pack;
        // returns the packs under rootContent.
        BootHub();
        Kit.Click(Hub.buttonAddCoins);
        Wait(() => Win.moneyTap.rootContent.gameObject.activeInHierarchy && Win.moneyTap.rootContent.childCount > 0);
        return Children<ShopMoneyItem>(Win.moneyTap.rootContent);
    }

    [Fact]
    public void CoinPackBuysThroughStoreOnlyWhenPaid()
    {
        using var server = new LocalServer();
        Host.ApproveStorePurchases(true);
        Host.SignIn(true);
        var log = new List<string>();
        Application.logMessageReceived += (text, stack, type) => log.Add(text);
        var pack = OpenCoins()[0];
        Kit.Click(pack.iapButton);
        // The first pack gives 500 coins and records the purchase time. Because the player is
        // signed in, it also uploads the save under UserSave.
        Assert.Equal(500, Save.Money);
        Assert.NotEqual(0, Save.TimePointAnyPurchase);
        Assert.Contains("UserSave", Host.CloudFiles.Keys);
        // With the store refusing, a second press leaves the money at 500 and logs a message
        // starting with "failure product".
        Host.ApproveStorePurchases(false);
        Kit.Click(pack.iapButton);
        Assert.Equal(500, Save.Money);
        Assert.Contains(log, l => l.StartsWith("failure product"));
    }

    [Fact]
    public void CoinsTabWarnsWithoutInternetOrStoreAndItsRetryButtonTriesAgain()
    {
        BootHub();
        Kit.Click(Hub.buttonAddCoins);
        Host.Run(0.1f);
        var tap = Win.moneyTap;
        Assert.True(tap.warningMessageObj.activeSelf && tap.buttonCkeckInternet.interactable);
        using var server = new LocalServer();
        // The retry button is off while the check runs. With a connection but no approving store
        // the warning stays and the packs stay hidden, so both are needed.
        Kit.Click(tap.buttonCkeckInternet);
        Assert.False(tap.buttonCkeckInternet.interactable);
        Wait(() => tap.buttonCkeckInternet.interactable);
        Assert.True(tap.warningMessageObj.activeSelf && !tap.rootContent.gameObject.activeSelf);
        Host.ApproveStorePurchases(true);
        Kit.Click(tap.buttonCkeckInternet);
        Wait(() => tap.rootContent.gameObject.activeSelf);
        Assert.False(tap.warningMessageObj.activeSelf);
    }

    // ---- 4, 5. Offers ----
    [Fact]
    public void ReadyDiscountOpensOfferThatGivesCoinsResurrectionsAndSpins()
    {
        using var server = new LocalServer();
        Host.ApproveStorePurchases(true);
        // Pack 1 carries a ready discount: its store button is hidden and its buy button opens the
        // offer window.
        var pack = OpenCoins()[1];
        Assert.False(pack.iapButton.gameObject.activeSelf);
        Kit.Click(pack.buttonBuy);
        Host.Frame();
        var offer = Kit.Find<UIWindowDiscountOffer>();
        Assert.Equal("3000", offer.textCountCoins.text);
        // The purchase gives 3000 coins, 2 resurrections and 3 spins. Within 1.1 s the offer
        // closes and the pack's store button returns.
        Kit.Click(offer.butttonPurshase);
        Assert.Equal((3000, 2, 3), (Save.Money, Save.CountResurrection, Save.Spins));
        Host.Run(1.1f);
        Assert.Null(Kit.Find<UIWindowDiscountOffer>());
        Assert.True(pack.iapButton.gameObject.activeSelf);
    }

    [Fact]
    public void ClosingOfferRecordsRefusalAndOfferComesBackAfterReloadTime()
    {
        BootHub();
        var data = new ShopMoneyData { discoundedProductID = IAP_Product_ID.money_pack_1_discounted, minDurationReloadDiscount = 60, maxDurationReloadDiscount = 600 };
        var offer = UIFactory.MakeWindow<UIWindowDiscountOffer>(ID_Window.UIWindowDiscountOffer);
        offer.Fill(data);
        Host.Frame();
        // Closing the offer counts as a refusal, so the discount is not ready right afterwards.
        Kit.Click(offer.buttonClose);
        Host.Run(0.6f);
        Assert.Null(Kit.Find<UIWindowDiscountOffer>());
        Assert.False(data.isDiscountReady);
        // Moving the stored point 61 minutes back, one past minDurationReloadDiscount, makes the
        // discount ready again.
        Save.TimePointPurchaseSTOCK_1 = DateTime.Now.AddMinutes(-61).ToFileTime();
        Assert.True(data.isDiscountReady);
    }

    [Fact]
    public void ThreeOffersWindowBuysItsPackAndCloses()
    {
        Host.ApproveStorePurchases(true);
        BootHub();
        int closed = 0;
        UIFactory.MakeWindow(ID_Window.UIWindow3DiscountOffer, () => closed++);
        Host.Frame();
        Kit.Click(Kit.Find<UIDiscountOffer>().iapButton);
        Assert.Equal(700, Save.Money);
        Kit.Click(Kit.Find<UIWindow3DiscountOffer>().buttonCloseWindow);
        Host.Run(0.6f);
        Assert.True(closed == 1 && !Kit.Find<UIWindow3DiscountOffer>());
    }

    // ---- 6. Choosing a weapon ----
    static SelectableWeaponElement[] Choose(params ID_Weapon[] weapons)
    {
        var window = UIFactory.MakeWindow<UIChooseWeapon>(ID_Window.UIChooseWeapon);
        window.Init(weapons);
        return Children<SelectableWeaponElement>(window.contentRoot);
    }

    [Fact]
    public void ChooseWeaponShowsStatesSortedAndPaysForAffordableOne()
    {
        Save.Money = 150;
        Save.SetWeaponUpgrade(ID_Weapon.Shotgun, 0);
        BootHub();
        var items = Choose(ID_Weapon.Gun2, ID_Weapon.Shotgun, ID_Weapon.Gun);
        // The elements come back sorted, not in argument order. Only the middle one (Gun, 100) is
        // affordable with 150 and drawn white, and the last one shows its lock with its price
        // hidden.
        Assert.Equal(new[] { "300", "100", "200" }, items.Select(i => i.price.text));
        Assert.Equal(new[] { Color.gray, Color.white, Color.gray }, items.Select(i => i.icon.color));
        Assert.True(items[2].image_lock.enabled && !items[2].price.enabled && items[0].price.enabled);
        (ID_Weapon, int) chosen = default;
        Kit.Find<UIChooseWeapon>().OnSelectWeapon += (w, p) => chosen = (w, p);
        // Choosing it reports the weapon with its price, takes 100 (150 → 50) and closes the
        // window within 0.6 s.
        Kit.Click(items[1].button);
        Host.Run(0.6f);
        Assert.Equal((ID_Weapon.Gun, 100), chosen);
        Assert.Equal(50, Save.Money);
        Assert.Null(Kit.Find<UIChooseWeapon>());
    }

    [Fact]
    public void ChoosingLockedWeaponOpensWeaponsTabUnaffordableOneCoinsTab()
    {
        Save.SetWeaponUpgrade(ID_Weapon.Shotgun, 0);
        BootHub();
        Kit.Click(Choose(ID_Weapon.Gun2)[0].button);
        Host.Frame();
        Assert.True(Win.weaponTap.toggleTap.isOn && !Kit.Find<UIChooseWeapon>());
        Kit.Click(Win.buttonClose);
        Host.Run(0.6f);
        // The Shotgun is open but money is 0, so choosing it opens the coins tab and charges
        // nothing.
        Kit.Click(Choose(ID_Weapon.Shotgun)[0].button);
        Host.Frame();
        Assert.True(Win.moneyTap.toggleTap.isOn && !Kit.Find<UIChooseWeapon>());
        Assert.Equal(0, Save.Money);
    }

    [Fact]
    public void WeaponRowShowsBarsUpgradesWeaponAndOpensCoinsTabWhenShort()
    {
        Save.Money = 50;
        BootHub();
        var row = Kit.Make<MainMenuWeaponItem>(m =>
        {
            m.buttonBuy.targetGraphic = m.buttonBuy.gameObject.AddComponent<Image>();
            m.barGrade = Add<UIBarTiles>(m);
            m.weapons = new[] { Item<WeaponUpgrades>(0, 100) };
        });
        // Setting WeaponInSlot fills the row: bars at .2 and .5, and 50 for the next upgrade.
        row.WeaponInSlot = ID_Weapon.Gun;
        Assert.Equal((.2f, .5f, "50"), (row.barDamage.fillAmount, row.barNextDamage.fillAmount, row.textPriceForAdd.text));
        // Paying exactly 50 reaches level 1 with 0 coins left and moves the bars up a step. A
        // second press with no money then opens the coins tab and hides the row.
        Kit.Click(row.buttonBuy);
        Assert.Equal((1, 0), (Save.GetWeaponUpgrade(ID_Weapon.Gun), Save.Money));
        Assert.Equal((.5f, .8f, .2f), (row.barDamage.fillAmount, row.barNextDamage.fillAmount, row.barGrade.FillAmount));
        Kit.Click(row.buttonBuy);
        Host.Frame();
        Assert.True(Win.moneyTap.toggleTap.isOn && !row.gameObject.activeSelf);
    }
}
