/*
 * Builds the shop scenes and window prefabs the shop tests open, and exposes the shared objects
 * those tests inspect. Loader makes a fresh weapon config, registers every row and window prefab,
 * and maps window ids to their paths in a ResourcesLoader. BootHub registers a "GamePlay" scene
 * with Loader, the sleeping managers, the hub and one weapon slot, plus a "LevelsMap" scene with
 * its own Loader. It then boots GamePlay and steps a frame. Config, Slot and Hub are static and
 * are overwritten each time those scenes are built.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The shop's scenes and window prefabs as the game's scenes hold them. Balance: weapon/spell
// grades cost 40, 50, 60 (fills .2, .5, .8), opening costs 100 (spells 30), a charge 5; weapon i
// needs weapon i-1 and spell i needs spell i-1; placing weapon i costs 100 * (i + 1).
static class ShopKit
{
    public static ConfigWeaponsList Config;
    public static HomeWeaponSlot Slot;
    public static UIMetaGame Hub;

    public static UIWindowShop Win => UIWindowShop.instance;
    /// <summary>
    /// Reads the camera's private pause flag by reflection from the current CameraController
    /// instance.
    /// </summary>
    public static bool Paused => (bool)typeof(CameraController).GetField("m_IsPaused", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(CameraController.instance);
    static ID_Weapon[] W => (ID_Weapon[])Enum.GetValues(typeof(ID_Weapon));
    static ID_Spell[] S => (ID_Spell[])Enum.GetValues(typeof(ID_Spell));

    public static T Add<T>(Component parent, Action<T> setup = null) where T : Component => Kit.Make(setup, parent.transform);

    /// <summary>
    /// Three grades: grade i costs 40 + 10i, fills both bars to .2, .5 or .8, and shows "+i".
    /// </summary>
    public static UpgradeData[] Grades() => new[] { .2f, .5f, .8f }.Select((f, i) => new UpgradeData
    { price = new PriceByMoney { price = 40 + 10 * i }, fillAmountDamageBar = f, fillAmountRadiusBar = f, textDamage = "+" + i }).ToArray();

    public static T Item<T>(int id, int unlock) where T : ShopItemUpgrades, new() =>
        new T { id = id, priceUnlock = new PriceByMoney { price = unlock }, upgrades = Grades(), spriteIcon = new Sprite() };

    /// <summary>
    /// Weapon rows return early. Spell rows lose the radius bar and get-weapon button and gain a
    /// drag controller that points back at the row.
    /// </summary>
    static ShopWeaponItem Row(string path, bool spell) => Kit.Prefab<ShopWeaponItem>(path, r =>
    {
        r.buttonBuy.targetGraphic = r.buttonBuy.gameObject.AddComponent<Image>();
        r.textDescriptionForUnlock.gameObject.AddComponent<TranslatableUIText>();
        r.barGrade = Add<UIBarTiles>(r);
        if (!spell) return;
        r.barNextRadius = null;
        r.buttonGetWeapon = null;
        Add<SpellDragController>(r, d => d.item = r);
    });

    /// <summary>
    /// Each tab starts disabled, joins the shared toggle group and uses the given row prefab. Its
    /// extra windows are empty unless setup sets them.
    /// </summary>
    static T Tab<T>(UIWindowShop w, ToggleGroup group, Component row, Action<T> setup) where T : ShopTap => Add<T>(w, t =>
    {
        t.enabled = false;
        t.toggleTap.group = group;
        t.prefabItem = row.gameObject;
        t.additionalWindows = new GameObject[0];
        setup(t);
    });

    // Registers the window prefabs, the weapons and the loader that finds them.
    static void Loader()
    {
        Config = ScriptableObject.CreateInstance<ConfigWeaponsList>();
        // Weapon i costs 100 × i + 100 to open, so the weapon with value 2 costs 300.
        Config.weapons = W.Select(i => new WeaponConfig { type = i, sprite = new Sprite(), price = new PriceByMoney { price = 100 * (int)i + 100 }, upgrades = Grades() }).ToArray();
        Config.spells = S.Select(i => new SpellConfig { type = i, sprite = new Sprite(), upgrades = Grades() }).ToArray();
        foreach (var id in W) Kit.Prefab<GunBase>("Weapons/" + id);
        var weaponRow = Row("UI/WeaponRow", false);
        var spellRow = Row("UI/SpellRow", true);
        var moneyRow = Kit.Prefab<ShopMoneyItem>("UI/MoneyRow");
        Kit.Prefab<UIWindow>("UI/Processing");
        Kit.Prefab<UIWindowDiscountOffer>("UI/DiscountOffer");
        Kit.Prefab<UIWindow3DiscountOffer>("UI/Offer3", w => Add<UIDiscountOffer>(w, o => o.amountMoney = 700));
        Kit.Prefab<UIChooseWeapon>("UI/ChooseWeapon", c => { c.weaponsConfig = Config; c.prefabItem = Kit.Prefab<SelectableWeaponElement>("UI/ChooseItem", e => e.colorDisabled = Color.gray).gameObject; Add<GridLayoutGroup>(c); });
        Kit.Prefab<UIWindowShop>("UI/Shop", w =>
        {
            w.freezCamMove = true;
            // Each weapon needs the enum value one below it. The lowest value has none and gets an
            // empty array.
            w.unlockWeaponCondition = W.Select(i => new UIWindowShop.AvailableWeapon { weapon = i, necessaryWeapon = W.Where(n => n == i - 1).ToArray() }).ToArray();
            w.unlockSpellCondition = S.Select(i => new UIWindowShop.AvailableSpell { spell = i, necessarySpell = S.Where(n => n == i - 1).ToArray() }).ToArray();
            // A single entry, for shop grade index 0, that unlocks every weapon and spell.
            w.unlockedContentByGradeShop = new[] { new UIWindowShop.AvailableContent { weapons = W, spells = S } };
            var group = Add<ToggleGroup>(w);
            var panel = Add<ActiveWeaponSlot>(w, p =>
            {
                p.nameWeapon.gameObject.AddComponent<TranslatableUIText>();
                p.barGrade = Add<UIBarTiles>(p);
                p.gameObject.SetActive(false);
            });
            // Three spell slots, read through the same config.
            w.slots = Add<SpellSlots>(w, s => { s.configBalance = Config; s.slots = new[] { Add<SpellSlot>(s), Add<SpellSlot>(s), Add<SpellSlot>(s) }; });
            w.weaponTap = Tab<TapWeapon>(w, group, weaponRow, t =>
            {
                // The active-slot panel starts inactive and is listed as the weapon tab's extra
                // window.
                t.additionalWindows = new[] { panel.gameObject };
                t.weapons = W.Select(i => Item<WeaponUpgrades>((int)i, 100)).ToArray();
                // The order list is the enum in reverse.
                t.weaponsOrder = W.Reverse().ToArray();
            });
            w.spellsTap = Tab<TapSpells>(w, group, spellRow, t =>
            {
                t.additionalWindows = new[] { w.slots.gameObject };
                t.spells = S.Select(i => { var s = Item<SpellUpgrades>((int)i, 30); s.priceForAdd = new PriceByMoney { price = 5 }; return s; }).ToArray();
            });
            // The first pack never takes part in discounts. The second has a discounted product
            // with larger amounts and a reload duration between 60 and 600.
            w.moneyTap = Tab<TapMoney>(w, group, moneyRow, t => t.moneyPacks = new[]
            {
                new ShopMoneyData { amountMoney = 500, product_ID = IAP_Product_ID.money_pack_0, ignoreDiscountSystem = true },
                new ShopMoneyData { amountMoney = 1000, product_ID = IAP_Product_ID.money_pack_1, discoundedProductID = IAP_Product_ID.money_pack_1_discounted,
                    discountedAmountMoney = 3000, discountedAmountResurrections = 2, discountedAmountSpins = 3, minDurationReloadDiscount = 60, maxDurationReloadDiscount = 600 },
            });
        });
        var ui = new[] { (ID_Window.UIWindowShop, "UI/Shop"), (ID_Window.UIWindowProcessing, "UI/Processing"), (ID_Window.UIWindowDiscountOffer, "UI/DiscountOffer"), (ID_Window.UIChooseWeapon, "UI/ChooseWeapon"), (ID_Window.UIWindow3DiscountOffer, "UI/Offer3") };
        Kit.Make<ResourcesLoader>(r =>
        {
            r.ui = ui.Select(p => new UILoadData { type = p.Item1, path = p.Item2 }).ToArray();
            r.weapons = W.Select(id => new WeaponLoadData { type = id, path = "Weapons/" + id }).ToArray();
        });
        // Camera with a CameraController, which Paused reads.
        new GameObject("Camera", typeof(Camera), typeof(CameraController));
        Kit.Make<MusicBox>();
    }

    // The base: the hub, the buildings and the manager asleep (Awake only), one weapon slot.
    public static void BootHub(params ID_Weapon[] slotWeapons)
    {
        // The managers and buildings are created disabled. The slot offers only the weapons passed
        // to BootHub.
        Host.RegisterScene("GamePlay", () =>
        {
            Loader();
            Kit.Make<GamePlayManager>(g => g.enabled = false);
            Kit.Make<UIWall>(c => c.enabled = false);
            Kit.Make<UIHome>(c => c.enabled = false);
            Kit.Make<Shop>(c => c.enabled = false);
            Kit.Make<FactoryUI>(c => c.enabled = false);
            Hub = Kit.Make<UIMetaGame>();
            Slot = Kit.Make<HomeWeaponSlot>(s =>
            {
                s.weaponsConfig = Config;
                s.weapons = slotWeapons;
                s.instancedWeapon = null;
                s.button.targetGraphic = s.button.gameObject.AddComponent<Image>();
            });
        });
        // This scene runs Loader again, so Config is rebuilt whenever it loads.
        Host.RegisterScene("LevelsMap", () =>
        {
            Loader();
            Kit.Make<UILevelMap>(m => m.buttonPreviousSeason.targetGraphic = m.buttonPreviousSeason.gameObject.AddComponent<Image>());
        });
        Host.Boot("GamePlay");
        Host.Frame();
    }

    // The rows of a tab in their order on screen.
    public static T[] Children<T>(Transform root) where T : Component =>
        Enumerable.Range(0, root.childCount).Select(i => root.GetChild(i).GetComponent<T>()).Where(c => c).ToArray();

    /// <summary>
    /// Only children that carry a ShopWeaponItem are counted.
    /// </summary>
    public static ShopWeaponItem[] Rows(ShopTap tap) => Children<ShopWeaponItem>(tap.rootContent);

    /// <summary>
    /// First throws if no row has that id.
    /// </summary>
    public static ShopWeaponItem Row(ShopTap tap, int id) => Rows(tap).First(r => r.indexTypeItem == id);

    // Steps frames until the check and the store answered (they answer on later frames).
    public static void Wait(Func<bool> done) => Assert.True(Host.RunUntil(() => { System.Threading.Thread.Sleep(1); return done(); }, 30f));
}
