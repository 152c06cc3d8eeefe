/*
 * Builds casino and window test scenes from code. Start registers the window prefabs and boots a
 * scene whose ResourcesLoader maps every window id to a UI path. Casino adds a casino window with
 * fixed slots and prize groups on top of that, and Open creates a window through UIFactory and
 * runs a frame. Reflection helpers reach fields the tests cannot set otherwise, and Day and State
 * build and read daily-reward tiles.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Prize = UIWindowCasino.Prize;
using Kind = UIWindowCasino.ID_Prize_Type;

// Builders for the casino, spins, resurrection, bonus and rate-us tests.
public static class CasinoKit
{
    /// <summary>
    /// A RectTransform comes first so UI components fit; SetParent with false keeps local values
    /// instead of the world position.
    /// </summary>
    public static GameObject Go(Component parent, params Type[] types)
    {
        var go = new GameObject("go", types.Prepend(typeof(RectTransform)).ToArray());
        go.transform.SetParent(parent.transform, false);
        return go;
    }

    /// <summary>
    /// Searches the runtime type; a private field declared on a base class is not found, GetField
    /// returns null and Set or Get then throw NullReferenceException.
    /// </summary>
    static FieldInfo Field(object o, string name) => o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
    public static void Set(object o, string name, object value) => Field(o, name).SetValue(o, value);
    public static T Get<T>(object o, string name) => (T)Field(o, name).GetValue(o);

    // Boots the player into scene: its ResourcesLoader (window prefabs at UI/<id>) and what build adds;
    // the processing screen and the buy windows are registered.
    public static void Start(string scene = "Hub", Action build = null)
    {
        Kit.Prefab<Image>("UI/UIWindowProcessing");
        Kit.Prefab<UIWindowBuySpins>("UI/UIWindowBuySpins", w =>
        {
            w.spinsPacks = new[] { new ButtonBuyCountebleItems { buttonBuy = Pack(w), count = 10 } };
            w.buttonShowADS = new ButtonADSForCountebleItems { buttonBuy = Go(Go(w).transform, typeof(Button)).GetComponent<Button>(), count = 3 };
        });
        Kit.Prefab<UIWindowBuyResurrection>("UI/UIWindowBuyResurrection", w => w.selledItems = new[] { new ButtonBuyCountebleItems { buttonBuy = Pack(w), count = 2 } });
        Kit.Prefab<UIWindowBuyRes>("UI/UIWindowBuyRes");
        Host.RegisterScene(scene, () =>
        {
            Kit.Make<ResourcesLoader>(r => r.ui = Enum.GetValues<ID_Window>().Select(id => new UILoadData { type = id, path = "UI/" + id }).ToArray());
            build?.Invoke();
        });
        Host.Boot(scene);
        Host.Frame();
    }

    /// <summary>
    /// The purchase button sits one object deeper, inside an extra child of w.
    /// </summary>
    static IAPButton Pack(Component w) => Go(Go(w).transform, typeof(Button), typeof(IAPButton)).GetComponent<IAPButton>();

    /// <summary>
    /// The frame lets the new window run its start-up before the test reads it.
    /// </summary>
    public static T Open<T>(ID_Window id) where T : UIWindow
    {
        var w = UIFactory.MakeWindow<T>(id);
        Host.Frame();
        return w;
    }

    static Prize P(Kind kind, int count) => new Prize { type = kind, count = count, id_spell = ID_Spell.Mine };
    static UIWindowCasino.PrizeGroup G(int n, Prize p) => new UIWindowCasino.PrizeGroup { countPrizesFromThisGroup = n, prizes = new[] { p } };

    // The casino scene: 8 slots; groups of 2 money 100, 2 spins 5, 2 resurrections 1, 2 Mine charges 2,
    // then 3 money 999 that no longer fit; a spin costs 1.
    public static UIWindowCasino Casino(params TutorialTaskBase[] tutorial)
    {
        // c is assigned by the scene builder while Start boots the scene, so it is set by the time
        // the frame below runs.
        UIWindowCasino c = null;
        Start("Casino", () => c = Kit.Make<UIWindowCasino>(w =>
        {
            w.priceOneRotate = new PriceBySpins { spins = 1 };
            w.slots = Enumerable.Range(0, 8).Select(_ => Kit.Make<SlotReeelOfCasino>(parent: w.transform)).ToArray();
            w.prizeGroups = new[] { G(2, P(Kind.Money, 100)), G(2, P(Kind.Spin, 5)), G(2, P(Kind.Resurrection, 1)), G(2, P(Kind.SpellCount, 2)), G(3, P(Kind.Money, 999)) };
            w.configSpells = ScriptableObject.CreateInstance<ConfigWeaponsList>();
            w.configSpells.spells = new[] { new SpellConfig { type = ID_Spell.Mine, sprite = new Sprite() } };
            w.prizeIndicator = Go(w, typeof(SpriteRenderer), typeof(TaskMove)).GetComponent<TaskMove>();
            w.prizeIndicator.spriteRender = w.prizeIndicator.GetComponent<SpriteRenderer>();
            w.prizeIndicator.timeMove = 0.5f;
            w.prefabsOfTutorial = tutorial;
        }));
        Host.Frame();
        return c;
    }

    /// <summary>
    /// Slot counts joined by spaces; the default groups read 100 100 5 5 1 1 2 2.
    /// </summary>
    public static string Counts(UIWindowCasino c) => string.Join(" ", c.slots.Select(s => s.textCount.text));

    // A spin with the reel stopping under the pointer at slot, to its end.
    public static void Spin(UIWindowCasino c, int slot)
    {
        Kit.Click(c.buttonExecuteRotate);
        Host.PointerEnter(c.slots[slot].gameObject);
        // Six seconds covers the whole reel run; CasinoTests sees the prize paid between 4.5 and 6
        // s.
        Host.Run(6f);
    }

    /// <summary>
    /// The label sits two objects below the tile, so State can detect a hidden day from the label
    /// parent's active flag.
    /// </summary>
    public static UIDayReward Day(Component parent, params UIDayReward.DailyReward[] rewards) => Kit.Make<UIDayReward>(d =>
    {
        Set(d, "triggerdayTextLabel", Go(Go(d).transform, typeof(Text), typeof(TranslatableUIText)).GetComponent<TranslatableUIText>());
        Set(d, "dailyRewardList", rewards);
    }, parent.transform);

    // R received, D today, M tomorrow, N not soon.
    public static char State(UIDayReward d)
    {
        var label = Get<TranslatableUIText>(d, "triggerdayTextLabel");
        // Received takes precedence; otherwise an inactive label parent means N, and else the
        // third character of the label's id is returned as the letter.
        return Get<Image>(d, "labelReceived").enabled ? 'R' : !label.transform.parent.gameObject.activeSelf ? 'N' : label.id[2];
    }
}
