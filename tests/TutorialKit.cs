/*
 * Builds the world the tutorial tests run in. Boot clears Errors and starts collecting logged
 * errors. It registers the talk and bonus windows and a GamePlay scene with the hub, the shop
 * prefab from ShopWindow and a TutorialManager holding the steps, then boots that scene. Step and
 * Task agree on the path Tutorial/<name>, so a step finds the prefab a test registered. Live and
 * ShopLive report which hub or shop controls are usable as short strings the tests compare.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

// Builders for the tutorial tests: the game-play scene with a TutorialManager whose steps load
// their task prefabs from Tutorial/<name>, the girl's talk window and a compact shop window.
public static class TutorialKit
{
    public static UserSaves Save => UserSaves.instance;
    /// <summary>
    /// Shared by all tests. Boot clears it, then adds every Error or Exception message logged.
    /// </summary>
    public static readonly List<string> Errors = new List<string>();

    /// <summary>
    /// The text serves as both message and translatable id: Step(2, "Wait", main: true, text:
    /// "Upgrade") loads Tutorial/Wait and shows Upgrade.
    /// </summary>
    public static TutorialStep Step(int id, string task, int level = 0, bool inGame = false, bool main = false, string text = "") => new TutorialStep
    { id = id, pathToPrefabOfTask = "Tutorial/" + task, targetLevel = level, showInGamePlay = inGame, isMainStep = main, message = text, messageTranslatableId = text };

    // A task prefab at Tutorial/<name> (the object bears the name, as the scene's prefabs do).
    public static T Task<T>(Action<T> setup = null, string name = null) where T : TutorialTaskBase
    {
        // Without a name the type's name is used, so Task<Task_Click_Shop>() matches Step(0,
        // "Task_Click_Shop").
        name ??= typeof(T).Name;
        return Kit.Prefab<T>("Tutorial/" + name, t => { t.gameObject.name = name; setup?.Invoke(t); });
    }

    // Boots the game-play scene with the tutorials not done and a TutorialManager holding steps;
    // the buttons that steps animate get their Animator, as in the scene.
    public static void Boot(params TutorialStep[] steps)
    {
        Errors.Clear();
        Application.logMessageReceived += (m, s, type) => { if (type == LogType.Exception || type == LogType.Error) Errors.Add(m); };
        Kit.Prefab<UIWindowGirlTalk>(Scenes.Path(ID_Window.UIWindowGirlTalk));
        Kit.Prefab<UIWindowBonus>(Scenes.Path(ID_Window.UIWindowBonus)); // opens once the tutorials are done
        Host.RegisterScene("GamePlay", () => { Scenes.GamePlay(); ShopWindow(); Kit.Make<TutorialManager>(m => m.steps = steps); });
        Host.Boot("GamePlay");
        var meta = UIMetaGame.instance;
        foreach (Button b in new[] { meta.buttonPlay, meta.buttonToCasino, FactoryUI.instance.buttonSellBottels, UIHome.instance.buttonUpgrade, Home.instance.firstWeaponSlot.button, Home.instance.secondWeaponSlot.button })
            b.gameObject.AddComponent<Animator>();
        Host.Frame();
    }

    // The buttons that TutorialTaskBase locks, by name.
    public static Dictionary<string, Button> HubButtons()
    {
        var m = UIMetaGame.instance;
        return new Dictionary<string, Button>
        {
            ["setting"] = m.buttonSetting, ["play"] = m.buttonPlay, ["map"] = m.buttonMap, ["shop"] = m.buttonShop, ["coins"] = m.buttonAddCoins,
            ["lives"] = m.buttonAddResurrection, ["shop2"] = Shop.instance.buttonShop, ["shopUp"] = Shop.instance.buttonUpgrade, ["box"] = FactoryUI.instance.buttonBuyBox,
            ["sell"] = FactoryUI.instance.buttonSellBottels, ["factoryUp"] = FactoryUI.instance.buttonUpgrade, ["wallUp"] = UIWall.instance.buttonUpgrade,
            ["homeUp"] = UIHome.instance.buttonUpgrade, ["slot1"] = Home.instance.firstWeaponSlot.button, ["slot2"] = Home.instance.secondWeaponSlot.button,
        };
    }

    public static string Live()
    {
        var live = HubButtons().Where(p => p.Value.interactable).Select(p => p.Key).ToList();
        // Returns "all" when every button is usable. Otherwise it returns the usable names in
        // dictionary order, e.g. "shop" when only the shop is usable, or an empty string when none
        // is.
        return live.Count == HubButtons().Count ? "all" : string.Join(" ", live);
    }

    /// <summary>
    /// Builds n levels priced 10, 20, and so on; Grades(3) gives 10, 20 and 30.
    /// </summary>
    static UpgradeData[] Grades(int n) => Enumerable.Range(0, n).Select(i => new UpgradeData { price = new PriceByMoney { price = 10 * (i + 1) }, textDamage = "", textRadius = "" }).ToArray();

    static T Id<T>(T item, int id) where T : ShopItemUpgrades { item.id = id; return item; }

    static Transform Child(Component parent) => new GameObject("child", typeof(RectTransform)) { transform = { parent = parent.transform } }.transform;

    /// <summary>
    /// Spell rows get no radius preview or get-weapon button (null, which ShopLive skips). Weapon
    /// rows hide the add and take-into-battle buttons, so each row offers only its tab's actions.
    /// </summary>
    static GameObject Row(string path, bool spell) => Kit.Prefab<ShopWeaponItem>(path, i =>
    {
        i.barGrade = Kit.Make<UIBarTiles>(b => b.tiles = new Image[0], i.transform);
        i.textDescriptionForUnlock.gameObject.AddComponent<TranslatableUIText>();
        if (spell) (i.barNextRadius, i.buttonGetWeapon) = (null, null);
        else { i.buttonAdd.gameObject.SetActive(false); i.buttonGetSpellInBatte.gameObject.SetActive(false); }
    }).gameObject;

    // The shop window at UI/UIWindowShop: weapons Gun, Gun2, Shotgun (Gun opens the others), every
    // spell (TNT opens the others), two battle slots, the money tab without packs.
    public static void ShopWindow()
    {
        Kit.Prefab<Image>(Scenes.Path(ID_Window.UIWindowProcessing));
        GameObject weaponRow = Row("Shop/WeaponRow", false), spellRow = Row("Shop/SpellRow", true);
        Kit.Prefab<UIWindowShop>(Scenes.Path(ID_Window.UIWindowShop), s =>
        {
            var group = s.gameObject.AddComponent<ToggleGroup>();
            s.weaponTap = Kit.Make<TapWeapon>(t =>
            {
                t.weaponsOrder = new[] { ID_Weapon.Gun, ID_Weapon.Gun2, ID_Weapon.Shotgun };
                t.weapons = t.weaponsOrder.Select(w => new WeaponUpgrades { id = (int)w, spriteIcon = new Sprite { name = w == ID_Weapon.Gun2 ? "SubmichineGun" : w.ToString() },
                    priceUnlock = new PriceByMoney { price = 50 }, upgrades = Grades(3) }).ToArray();
                var panel = Kit.Make<ActiveWeaponSlot>(a => { a.barGrade = Kit.Make<UIBarTiles>(b => b.tiles = new Image[0], a.transform); a.nameWeapon.gameObject.AddComponent<TranslatableUIText>(); }, t.transform);
                t.additionalWindows = new[] { panel.gameObject };
                panel.gameObject.SetActive(false);
            }, s.transform);
            // Creates one entry per ID_Spell value, with the enum's number as its id, opened for
            // 20 and charged for 5.
            s.spellsTap = Kit.Make<TapSpells>(t => t.spells = Enum.GetValues<ID_Spell>().Select(id => Id(new SpellUpgrades
                { spriteIcon = new Sprite { name = id.ToString() }, priceUnlock = new PriceByMoney { price = 20 }, priceForAdd = new PriceByMoney { price = 5 }, upgrades = Grades(3) }, (int)id)).ToArray(), s.transform);
            s.spellsTap.additionalWindows = new[] { Child(s.spellsTap).gameObject };
            s.moneyTap = Kit.Make<TapMoney>(t => t.moneyPacks = new ShopMoneyData[0], s.transform);
            // Each tab starts disabled and gets a scroll view with a content child for its rows.
            // It joins the one toggle group, so a single tab is on, and uses the spell or weapon
            // row prefab.
            foreach (ShopTap t in new ShopTap[] { s.weaponTap, s.spellsTap, s.moneyTap })
            {
                t.enabled = false;
                t.rootContent = Child(Kit.Make<ScrollRect>(parent: t.transform));
                t.toggleTap.group = group;
                t.prefabItem = t == s.spellsTap ? spellRow : weaponRow;
            }
            s.slots = Kit.Make<SpellSlots>(slots =>
            {
                slots.configBalance = Scenes.Config;
                slots.slots = new[] { Kit.Make<SpellSlot>(parent: slots.transform), Kit.Make<SpellSlot>(parent: slots.transform) };
            }, s.transform);
            s.unlockWeaponCondition = Enum.GetValues<ID_Weapon>().Select(w => new UIWindowShop.AvailableWeapon { weapon = w, necessaryWeapon = new[] { ID_Weapon.Gun } }).ToArray();
            s.unlockSpellCondition = Enum.GetValues<ID_Spell>().Select(p => new UIWindowShop.AvailableSpell { spell = p, necessarySpell = new[] { ID_Spell.TNT } }).ToArray();
            // A single shop grade that unlocks no extra weapons or spells.
            s.unlockedContentByGradeShop = new[] { new UIWindowShop.AvailableContent { weapons = new ID_Weapon[0], spells = new ID_Spell[0] } };
        });
    }

    // The shop's live controls: the window's, then the visible rows' (buy, add, take into battle, get weapon).
    public static string ShopLive()
    {
        var s = UIWindowShop.instance;
        var controls = new (string, Selectable)[] { ("close", s.buttonClose), ("money", s.buttonAddMoney), ("weapons", s.weaponTap.toggleTap), ("spells", s.spellsTap.toggleTap), ("coins", s.moneyTap.toggleTap) }
            .Concat(s.slots.slots.Select(x => ("slot", (Selectable)x.button)))
            .Concat(s.GetComponentsInChildren<ShopWeaponItem>().OrderBy(r => r.indexTypeItem).SelectMany(r => new (string, Selectable)[]
                { ("buy" + r.indexTypeItem, r.buttonBuy), ("add" + r.indexTypeItem, r.buttonAdd), ("take" + r.indexTypeItem, r.buttonGetSpellInBatte), ("get" + r.indexTypeItem, r.buttonGetWeapon) }));
        // Names only controls that exist, are interactable and are active in the hierarchy; rows
        // come in indexTypeItem order with the index appended. The last word tells whether the
        // spells list scrolls vertically, e.g. "slot slot take1 take12 -".
        return string.Join(" ", controls.Where(p => p.Item2 != null && p.Item2.interactable && p.Item2.gameObject.activeInHierarchy).Select(p => p.Item1)
            .Append(s.spellsTap.rootContent.GetComponentInParent<ScrollRect>().vertical ? "scroll" : "-"));
    }

    // A spell button of the battle UI, as the player's gesture uses it.
    public static UISpellBase Spell(ID_Spell id) => Kit.Make<UISpellBase>(s =>
    { s.configBalance = Scenes.Config; s.idSpell = id; Kit.Set(s, "prefabImpact", Resources.Load<GameObject>("FX")); });

    /// <summary>
    /// First throws InvalidOperationException when no row has that index.
    /// </summary>
    public static ShopWeaponItem Row(ShopTap tab, int id) => tab.rootContent.GetComponentsInChildren<ShopWeaponItem>().First(i => i.indexTypeItem == id);
}
