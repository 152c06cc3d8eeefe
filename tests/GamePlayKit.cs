using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Builders for the game-play tests: the level's window prefabs, the scene with a placed gun, and
// spell prefabs. Errors the engine logs (exceptions in scripts) fail the test.
public abstract class GamePlayTest : GameTest, IDisposable
{
    protected readonly List<string> errors = new List<string>();

    protected GamePlayTest() => Application.logMessageReceived += OnLog;

    void OnLog(string text, string stack, LogType type)
    {
        if (type == LogType.Exception || type == LogType.Error) errors.Add(text);
    }

    void IDisposable.Dispose()
    {
        Application.logMessageReceived -= OnLog;
        Dispose();
        Assert.Empty(errors);
    }

    protected static List<Zombie> Zombies => SceneObjectsRegistry.instance.zombies;
    protected static UIGamePlay Hud => UIGamePlay.instance;
    protected static UserSaves Saves => UserSaves.instance;

    // The game-play scene in the base, with the window prefabs and a gun in the first slot.
    protected static GunBase Level(bool shooting = true)
    {
        Saves.AddInstancedWeapon(ID_Weapon.Gun, ID_SlotWeapon.FirstSlot);
        Kit.Prefab<UIWindowVictory>(Scenes.Path(ID_Window.WindowVictory));
        Kit.Prefab<UIWindowDefeat>(Scenes.Path(ID_Window.WindowDefeat));
        Kit.Prefab<UIWindowResurrection>(Scenes.Path(ID_Window.UIWindowResurrection));
        Kit.Prefab<UIWindowBuyResurrection>(Scenes.Path(ID_Window.UIWindowBuyResurrection));
        Kit.Prefab<UIWindow>(Scenes.Path(ID_Window.UIWindowProcessing));
        Kit.Prefab<UIWindowNewSeason>(Scenes.Path(ID_Window.UIWindowNewSeason));
        Kit.Prefab<UIPause>(Scenes.Path(ID_Window.WindowPause));
        Kit.Prefab<UIWindowConfirm>(Scenes.Path(ID_Window.UIWindowConfirm));
        Kit.Prefab<UIWindowSetting>(Scenes.Path(ID_Window.WindowSetting));
        Scenes.BootGamePlay();
        Host.Frame();
        var gun = Kit.Find<GunBase>();
        gun.SetShootingPaused(!shooting);
        return gun;
    }

    protected static void Select(int level, int season = 0)
    {
        while (Saves.IndexLastOpenSeason < season || Saves.IndexLastOpenLevel < level) Saves.OpenNextLevel();
        Saves.IndexSelectedSeason = season;
        Saves.IndexSelectedLevel = level;
    }

    protected static void Play() => Kit.Click(UIMetaGame.instance.buttonPlay);

    protected static T Window<T>() where T : UIWindow => Kit.Find<T>();

    protected static Zombie NextZombie()
    {
        Assert.True(Host.RunUntil(() => Zombies.Count > 0));
        return Zombies[0];
    }

    // A spell hit at Resources/path: hurts the zombies within radius by damage (x power).
    protected static GameObject Impact(string path, float radius, float damage) =>
        Kit.Prefab<ImpactBase>(path, i => { Kit.Set(i, "radius", radius); Kit.Set(i, "damage", damage); }).gameObject;

    // A spell button of the battle HUD whose use spawns impact.
    protected static UISpellBase Spell(ID_Spell id, GameObject impact, float reload = 0f) => Kit.Make<UISpellBase>(s =>
    {
        s.configBalance = Scenes.Config;
        s.idSpell = id;
        Kit.Set(s, "prefabImpact", impact);
        Kit.Set(s, "timeReload", reload);
    }, Hud.transform);
}
