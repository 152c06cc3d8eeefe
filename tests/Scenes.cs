/*
 * Builds the game-play scene in code: the loader paths, blank prefabs, buildings, UI and spawner,
 * all wired to one shared weapon config. GamePlay creates Config first, because the weapon slots
 * read it, and registers the prefabs under the same paths it then hands to ResourcesLoader.
 * BootGamePlay registers GamePlay (plus any extra setup) as the "GamePlay" scene, prepares the
 * save and boots it.
 */
using System;
using System.Linq;
using UnityEngine;

// The game-play scene (the base and its levels) as the host puts it in: the objects the scene
// holds, wired, with blank building prefabs and plain gun and zombie prefabs registered where
// ResourcesLoader looks. Window prefabs are registered by the tests that open them, at UI/<id>.
public static class Scenes
{
    /// <summary>
    /// Rebuilt by every GamePlay call and read by the weapon slots made during it.
    /// </summary>
    public static ConfigWeaponsList Config;

    public static string Path(ID_Window id) => "UI/" + id;

    // Registers the scene (with extra setup before it wakes) and starts the player on it; the
    // tutorials count as done and today's bonus as taken unless asked.
    public static void BootGamePlay(bool tutorials = false, Action extra = null)
    {
        Host.RegisterScene("GamePlay", () => { GamePlay(); extra?.Invoke(); });
        // Unless tutorials are wanted, sets the all-tutorials flag, reward day 1 and a cycle start
        // of today counted in whole days (ticks divided by ticks per day).
        if (!tutorials)
        {
            UserSaves.instance.SetAbstractStringState(true, "AllTutorialsCompleted");
            (UserSaves.instance.RewardDay, UserSaves.instance.RewardCycleStartDay) = (1, (int)(DateTime.Now.Date.Ticks / TimeSpan.TicksPerDay));
        }
        Host.Boot("GamePlay");
    }

    /// <summary>
    /// One grade for each index from 0 to maxIndexWeaponUpgrade. Grade i costs 100 * (i + 1), with
    /// power 1 + i and distance 10 + i. For example, grade 0 costs 100 and has power 1 and distance
    /// 10.
    /// </summary>
    static UpgradeData[] Grades() => Enumerable.Range(0, UserSave.maxIndexWeaponUpgrade + 1).Select(i => new UpgradeData
    { price = new PriceByMoney { price = 100 * (i + 1) }, powerMod = 1 + i, distance = 10 + i, textDamage = "", textRadius = "" }).ToArray();

    public static ConfigWeaponsList MakeConfig()
    {
        var config = ScriptableObject.CreateInstance<ConfigWeaponsList>();
        // Every weapon costs 100 to buy, and weapons and spells share the same grade table.
        config.weapons = Enum.GetValues<ID_Weapon>().Select(w => new WeaponConfig { type = w, price = new PriceByMoney { price = 100 }, upgrades = Grades() }).ToArray();
        config.spells = Enum.GetValues<ID_Spell>().Select(s => new SpellConfig { type = s, upgrades = Grades() }).ToArray();
        return config;
    }

    /// <summary>
    /// The prefab at this path is just an empty GameObject named after the path.
    /// </summary>
    static void Blank(string path) => Host.RegisterPrefab(path, () => new GameObject(path));

    /// <summary>
    /// Adds a DamageReceiver under the owner, with its maxHP field set directly.
    /// </summary>
    static DamageReceiver Receiver(Component owner, float maxHP) =>
        Kit.Make<DamageReceiver>(d => Kit.Set(d, "maxHP", maxHP), owner.transform);

    static HomeWeaponSlot Slot(Home home, ID_SlotWeapon id, int gradeForUnlock) => Kit.Make<HomeWeaponSlot>(s =>
    {
        s.id = id;
        s.weaponsConfig = Config;
        s.weapons = Enum.GetValues<ID_Weapon>();
        s.gradeHomeForUnlock = gradeForUnlock;
        // The slot starts empty.
        s.instancedWeapon = null; // empty until a weapon is placed
    }, home.transform);

    static void RegisterPrefabs()
    {
        // Bounds are inclusive, giving one blank per grade, which matches the Grades(path, max)
        // entries below.
        for (int i = 0; i <= UserSave.maxIndexHomeUpgrade; i++) Blank("Home/" + i);
        for (int i = 0; i <= UserSave.maxIndexWallUpgrade; i++) { Blank("Wall/" + i); Blank("WallDestroyed/" + i); }
        Blank("FX");
        foreach (ID_Weapon w in Enum.GetValues<ID_Weapon>())
            Kit.Prefab<GunBase>("Weapons/" + w, g => { Kit.Set(g, "damage", 5f); Kit.Set(g, "timeReload", 0.5f); Kit.Set(g, "radiusManualHit", 1f); });
        foreach (ID_Zombie z in Enum.GetValues<ID_Zombie>())
            Kit.Prefab<Zombie>("Zombies/" + z, zombie =>
            {
                // Each zombie prefab carries its own 10 HP receiver.
                Kit.Set(zombie.gameObject.AddComponent<DamageReceiver>(), "maxHP", 10f);
                Kit.Set(zombie, "speed", 2f); Kit.Set(zombie, "damage", 10f); Kit.Set(zombie, "intervalAttack", 1f);
                Kit.Set(zombie, "distanceAttack", 0.5f); Kit.Set(zombie, "reward", 5);
            });
    }

    /// <summary>
    /// Entry i points at path + i, so "Home/" with i = 3 gives "Home/3", a blank registered above.
    /// </summary>
    static UpgradedObject[] Grades(string path, int max) =>
        Enumerable.Range(0, max + 1).Select(i => new UpgradedObject { upgrade = i, path = path + i }).ToArray();

    public static void GamePlay()
    {
        // Must come first: the Slot calls inside the Home setup read Config.
        Config = MakeConfig();
        RegisterPrefabs();
        Kit.Make<ResourcesLoader>(r =>
        {
            r.prefabs = Enum.GetValues<ID_Zombie>().Select(z => new ZombieLoadData { type = z, path = "Zombies/" + z }).ToArray();
            // Every window id is mapped to "UI/<id>", but prefabs exist only where a test
            // registers them.
            r.ui = Enum.GetValues<ID_Window>().Select(w => new UILoadData { type = w, path = Path(w) }).ToArray();
            r.upgradesOfHome = Grades("Home/", UserSave.maxIndexHomeUpgrade);
            r.normalWalls = Grades("Wall/", UserSave.maxIndexWallUpgrade);
            r.destoyedWalls = Grades("WallDestroyed/", UserSave.maxIndexWallUpgrade);
            r.weapons = Enum.GetValues<ID_Weapon>().Select(w => new WeaponLoadData { type = w, path = "Weapons/" + w }).ToArray();
        });
        Kit.Make<SceneObjectsRegistry>();
        Kit.Make<MusicBox>();
        var ui = Kit.Make<UIGamePlay>(g =>
        {
            // The object is inactive while components are added, so in Unity their Awake waits
            // until the object becomes active.
            g.gameObject.SetActive(false);
            var countdown = g.countdown.AddComponent<CountdownToStartWave>();
            Kit.Wire(countdown);
            Kit.Set(countdown, "timeCountdown", 3f);
            // Loads the blank registered as "FX".
            countdown.prefab_FX_GO = Resources.Load<GameObject>("FX");
            g.manualAim.gameObject.AddComponent<ManualAim>();
        });
        Kit.Make<GamePlayManager>(m => m.uiGamePlay = ui);
        Kit.Make<CameraController>(c => { c.minX = 0f; c.maxX = 30f; });
        Kit.Make<Home>(h =>
        {
            h.damageReceiver = Receiver(h, 100f);
            // The first slot is available at home grade 0 and the second from grade 1.
            h.firstWeaponSlot = Slot(h, ID_SlotWeapon.FirstSlot, 0);
            h.secondWeaponSlot = Slot(h, ID_SlotWeapon.SecondSlot, 1);
        });
        Kit.Make<Wall>(w =>
        {
            w.transform.position = new Vector3(5f, 0f, 0f);
            w.damageReceiver = Receiver(w, 50f);
            // Wall HP per grade is 50, 100, 150 and so on, 50 times (grade + 1).
            w.hpByGrade = Enumerable.Range(1, UserSave.maxIndexWallUpgrade + 1).Select(i => 50f * i).ToArray();
        });
        // Home, shop and factory get maxIndex prices and the wall gets maxIndex + 1, each price
        // 100.
        Kit.Make<UIHome>(u => u.pricesUpgrade = Enumerable.Repeat(100, UserSave.maxIndexHomeUpgrade).ToArray());
        Kit.Make<UIWall>(u => u.pricesUpgrade = Enumerable.Repeat(100, UserSave.maxIndexWallUpgrade + 1).ToArray());
        Kit.Make<Shop>(s => s.pricesUpgrade = Enumerable.Repeat(100, UserSave.maxIndexShopUpgrade).ToArray());
        Kit.Make<FactoryUI>(f =>
        {
            f.countBottelsInBox = 10;
            f.pricesBox = new[] { 50, 100, 150, 200 };
            f.pricesUpgrade = Enumerable.Repeat(100, UserSave.maxIndexFactoryUpgrade).ToArray();
            // Seconds to fill a bottle fall from 60 to 10 across six grades.
            f.secondsFillBottelByGrade = new[] { 60f, 50f, 40f, 30f, 20f, 10f };
            f.moneyForBottel = 2;
        });
        Kit.Make<UIMetaGame>();
        Kit.Make<Spawner>(s =>
        {
            // One wave that starts after 1 second and spawns two zombies of the default type, 1
            // second apart.
            var level = new Spawner.LevelProgramm { waves = new[] { new Spawner.SpawnWave { delayStartWave = 1f,
                groups = new[] { new Spawner.SpawnGroup { type = default, count = 2, delaySpawn = 1f } } } } };
            // The same level is reused for all countLevels levels of every season.
            s.seasons = Enumerable.Range(0, UserSave.maxIndexOfSeason + 1).Select(_ => new Spawner.SeasonProgramms
                { levels = Enumerable.Repeat(level, UserSave.countLevels).ToArray() }).ToArray();
            var point = new GameObject("spawn point");
            // Spawns at x = 20, beyond the wall at x = 5 and inside the camera's 0 to 30 range.
            point.transform.position = new Vector3(20f, 0f, 0f);
            s.spawnPoints = new[] { point.transform };
        });
    }
}
