using System.Linq;
using UnityEngine;
using UnityEngine.UI;

// Builders for the base's tests: a minimal shop window (what its Awake and Start need), plain
// windows, the level-map and main-menu scenes, and a drag of the camera.
public static class BaseKit
{
    public static T Window<T>(ID_Window id, System.Action<T> setup = null) where T : UIWindow => Kit.Prefab(Scenes.Path(id), setup);

    static T Tap<T>(UIWindowShop shop) where T : ShopTap => Kit.Make<T>(t => t.enabled = false, shop.transform);

    // The shop window at UI/UIWindowShop: empty tabs; the weapon tab's extra window is the slot panel.
    public static void Shop()
    {
        Window<UIWindow>(ID_Window.UIWindowProcessing);
        Window<UIWindowShop>(ID_Window.UIWindowShop, s =>
        {
            s.spellsTap = Tap<TapSpells>(s);
            s.moneyTap = Tap<TapMoney>(s);
            s.weaponTap = Tap<TapWeapon>(s);
            var panel = Kit.Make<ActiveWeaponSlot>(a =>
            {
                a.nameWeapon.gameObject.AddComponent<TranslatableUIText>();
                a.barGrade = Kit.Make<UIBarTiles>(null, a.transform);
            }, s.transform);
            s.weaponTap.additionalWindows = new[] { panel.gameObject };
        });
    }

    static Sprite S(string name) => Resources.Load<Sprite>(name);

    static ButtonLevel Level(Transform parent) => Kit.Make<ButtonLevel>(b =>
    {
        b.stars = Enumerable.Range(0, 3).Select(_ => Kit.Make<Image>(null, b.transform)).ToArray();
        foreach (string f in new[] { "spriteEnableStar", "spriteDisabledStar", "spriteUnlockedLevel", "spriteLockedLevel", "spriteSelectedLevel" })
            Kit.Set(b, f, S(f));
    }, parent);

    // The level-map scene: the map with a tile per level, a mark and a background per season, and its labels.
    public static void LevelsMap() => Host.RegisterScene("LevelsMap", () =>
    {
        Windows();
        var season = Kit.Make<SeasonNumber>();
        var bg = Kit.Make<BG_Of_Season>(b => Kit.Set(b, "m_Backgrounds", Enumerable.Range(0, UserSave.maxIndexOfSeason + 1).Select(i => new GameObject("bg" + i)).ToArray()));
        Kit.Make<LevelNumber>();
        Kit.Make<SeasonAndLevelNumber>(l => l.gameObject.AddComponent<Text>());
        Kit.Make<UILevelMap>(m =>
        {
            m.buttonsLevel = Enumerable.Range(0, UserSave.countLevels).Select(_ => Level(m.transform)).ToArray();
            m.selectSeasonMarks = Enumerable.Range(0, UserSave.maxIndexOfSeason + 1).Select(_ => Kit.Make<Image>(null, m.transform)).ToArray();
            m.spriteEnabledSeason = S("on");
            m.spriteDisabledSeason = S("off");
            Kit.Set(m, "m_SeasonNumberLevel", season);
            Kit.Set(m, "m_BgOfSeason", bg);
        });
    });

    public static MusicBox.GroupsTracks Tracks(string group, int count) => new MusicBox.GroupsTracks
    { tracks = Enumerable.Range(0, count).Select(i => "Music/" + group + i).Select(p => { Host.RegisterClip(p, 1f); return new MusicBox.AudioObject { pathToFile = p }; }).ToArray() };

    static void Windows() => Kit.Make<ResourcesLoader>(r => r.ui = System.Enum.GetValues<ID_Window>().Select(w => new UILoadData { type = w, path = Scenes.Path(w) }).ToArray());

    // The main-menu scene: the menu, and a tutorial waiting for a level that is never selected.
    public static UIMainMenu MainMenu()
    {
        Host.RegisterScene("MainMenu", () =>
        {
            Windows();
            Kit.Make<UIMainMenu>();
            Kit.Make<CameraController>();
            Kit.Make<TutorialManager>(t => t.steps = new[] { new TutorialStep { message = "", targetLevel = -1 } });
        });
        Host.Boot("MainMenu");
        return Kit.Find<UIMainMenu>();
    }

    // Drags the mouse by dx pixels over the camera; the camera's move in world units.
    public static float Drag(float dx)
    {
        var camera = CameraController.instance.transform;
        float x = camera.position.x;
        Host.SetMouse(new Vector3(500f, 500f, 0f));
        Host.Frame();
        Host.SetMouseButton(0, true);
        Host.SetMouse(new Vector3(500f + dx, 500f, 0f));
        Host.Frame();
        Host.SetMouseButton(0, false);
        return camera.position.x - x;
    }
}
