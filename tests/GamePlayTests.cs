using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GamePlayTests : GamePlayTest
{
    [Fact]
    public void PlayStartsTheLevelAfterTheCountdownAndItsZombiesHitTheWallThenTheHome()
    {
        // With shooting off, nothing kills the zombies before they reach the wall.
        Level(shooting: false);
        // The countdown runs only from level index 2 on, which is why level 2 is selected here.
        Select(2);
        var events = new List<string>();
        GamePlayManager.instance.OnGameStarting += () => events.Add("starting");
        GamePlayManager.instance.OnEnterToGame += () => events.Add("enter");
        Play();
        Host.Frame();
        Assert.False(GamePlayManager.instance.IsMetaGame);
        Assert.Equal(new[] { "starting", "enter" }, events);
        Assert.Contains("SetTrigger:ToGame", CameraController.instance.GetComponentInChildren<Animator>().calls);
        var countdown = Hud.countdown.GetComponent<CountdownToStartWave>();
        Host.Run(2f);
        Assert.Empty(Zombies);
        // The countdown lasts about 3 seconds (see the countdown test), so after 2 seconds the bar
        // is near 2/3.
        Assert.InRange(Get<Image>(countdown, "bar").fillAmount, 0.6f, 0.7f);
        Assert.Equal(0f, Spawner.instance.ProgressSpawnProgramm);
        // The play button ends the countdown early and starts the spawner.
        Kit.Click(Get<Button>(countdown, "btnPlay"));
        Assert.False(Spawner.instance.IsPaused);

        Zombie zombie = NextZombie();
        Host.Frame();
        // This level spawns 2 zombies, so the first one fills the spawn bar to 0.5.
        Assert.Equal(0.5f, Hud.SpawnBar.fillAmount);
        // The bar is added after the zombie exists; it shows for durationVisableBar, 1 second,
        // after a hit.
        var bar = Kit.Make<UI_HP_Bar>(b => b.durationVisableBar = 1f, zombie.transform);
        Host.Frame();
        // 4 damage out of 10 HP leaves 6/10, so the bar fill is 0.6.
        zombie.damageReceiver.TakeDamage(4f);
        Assert.True(bar.hp_bar.transform.parent.gameObject.activeSelf);
        Assert.Equal(0.6f, bar.hp_bar.fillAmount, 3);
        Host.Run(1.1f);
        Assert.False(bar.hp_bar.transform.parent.gameObject.activeSelf);

        // The wall takes damage first. The home stays at full progress until the wall is dead.
        Assert.True(Host.RunUntil(() => Wall.instance.damageReceiver.hp < 50f));
        Assert.Equal(Wall.instance.damageReceiver.progress, Hud.WallBar_HP.fillAmount);
        Assert.Equal(1f, Home.instance.damageReceiver.progress);
        Assert.True(Host.RunUntil(() => Home.instance.damageReceiver.hp < 100f));
        Assert.True(Wall.instance.damageReceiver.IsDead);
        Assert.Equal(Home.instance.damageReceiver.progress, Hud.HomeBar_HP.fillAmount);
        Assert.Equal(1f, Spawner.instance.ProgressSpawnProgramm);
        Assert.Equal(2, Zombies.Count);
    }

    [Fact]
    public void CountdownIsSkippedOnlyOnSeasonZerosFirstLevelsAndEndsWhenItsBarFills()
    {
        // The default level 0 skips the countdown, so the spawner runs within 0.05 seconds.
        Level();
        Play();
        Host.Run(0.05f);
        Assert.False(Spawner.instance.IsPaused);
        GamePlayManager.instance.ToMetaGameState();
        Select(2);
        Play();
        // The countdown ends between 2.9 and 3.1 seconds and hides itself.
        Host.Run(2.9f);
        Assert.True(Spawner.instance.IsPaused);
        Host.Run(0.2f);
        Assert.False(Spawner.instance.IsPaused);
        Assert.False(Hud.countdown.activeSelf);
    }

    [Fact]
    public void PlacedGunShootsWithItsGradesPowerAndReachKillsPayAndATapIsAManualKill()
    {
        // At gun grade 1, the first hit takes a 10 HP zombie straight to 0. It lands when the
        // zombie is at x 10.9 to 11, where the gun's reach begins.
        Saves.SetWeaponUpgrade(ID_Weapon.Gun, 1);
        Level();
        int manualKills = 0;
        Saves.OnManualKilled += () => manualKills++;
        Play();
        Zombie zombie = NextZombie();
        var hits = new List<float>();
        zombie.damageReceiver.OnHpChanged += () => hits.Add(zombie.damageReceiver.hp);
        Assert.True(Host.RunUntil(() => hits.Count > 0));
        Assert.InRange(zombie.transform.position.x, 10.9f, 11f);
        Assert.Equal(new[] { 0f }, hits);
        // A kill pays 5 into both the level's money and the save.
        Assert.Equal(5, GamePlayManager.instance.CollectedMoney);
        Assert.Equal(5, Saves.Money);

        Zombie tapped = NextZombie();
        // A tap kills at once, counts as a manual kill and pays another 5, bringing the money to
        // 10.
        Host.Click(tapped.gameObject);
        Host.Frame();
        Assert.True(tapped == null);
        Assert.Equal((1, 1, 10), (manualKills, Saves.ManualKills, GamePlayManager.instance.CollectedMoney));
    }

    [Fact]
    public void PressingTheScreenShootsTheZombieUnderTheAimUntilTheGunsGoBackToAuto()
    {
        Level();
        int begun = 0, ended = 0;
        GunBase.OnWeaponBeginManualShooting += () => begun++;
        GunBase.OnWeaponEndingManualShooting += () => ended++;
        Play();
        Zombie zombie = NextZombie();
        // The aim follows the mouse's screen point. A press of 0.05 seconds on the zombie takes 10
        // HP to 5.
        Vector3 screen = CameraController.instance.mainCamera.WorldToScreenPoint(zombie.transform.position);
        Host.SetMouse(screen);
        Host.SetMouseButton(0, true);
        Host.Run(0.05f);
        Assert.Equal((1, 0, GunControllState.Manual), (begun, ended, Hud.gunsControllState));
        Assert.Equal(5f, zombie.damageReceiver.hp);
        Assert.True(Hud.indicatorManualShooting.enabled && Hud.manualAim.enabled);
        Assert.Equal(screen.x, Hud.manualAim.transform.position.x);
        Assert.Same(Hud.spriteManualMode, Hud.buttonAutoShooting.targetGraphic.GetComponent<Image>().sprite);

        // Releasing the press goes through WaitSwitch and returns to Auto after about 1 second.
        Host.SetMouseButton(0, false);
        Host.Frame();
        Assert.Equal((1, 1, GunControllState.WaitSwitch), (begun, ended, Hud.gunsControllState));
        Assert.False(Hud.manualAim.enabled);
        Host.Run(1.05f);
        Assert.Equal(GunControllState.Auto, Hud.gunsControllState);
        Assert.False(Hud.indicatorManualShooting.enabled || GunBase.isWeaponControlledManually);
        Assert.Same(Hud.spriteAutoMode, Hud.buttonAutoShooting.targetGraphic.GetComponent<Image>().sprite);
    }

    /// <summary>
    /// ManualKillsRankData is private and nested, so the ranks array is built by reflection;
    /// killsCount holds each rank's threshold.
    /// </summary>
    static System.Array Ranks(params int[] kills)
    {
        var type = typeof(ManualKillsScale).GetNestedType("ManualKillsRankData", System.Reflection.BindingFlags.NonPublic);
        var ranks = System.Array.CreateInstance(type, kills.Length);
        for (int i = 0; i < kills.Length; i++)
        {
            object rank = System.Activator.CreateInstance(type);
            type.GetField("killsCount").SetValue(rank, kills[i]);
            ranks.SetValue(rank, i);
        }
        return ranks;
    }

    [Fact]
    public void KillCountersShowTheRankUpToTheLastAndNameTheStreak()
    {
        // With thresholds 0, 2 and 5, Shown reads rank/kills left to the next rank/fill/streak
        // text.
        var scale = Kit.Make<ManualKillsScale>(s => { s.gameObject.AddComponent<Animator>(); Kit.Set(s, "ManualKillsRank", Ranks(0, 2, 5)); });
        var streak = Kit.Make<MultiKillCounter>(m =>
        {
            m.gameObject.AddComponent<Text>(); m.gameObject.AddComponent<AudioSource>(); m.gameObject.AddComponent<Animator>();
            Kit.Set(m, "killData", new[] { "", "Double", "Triple" }.Select(n => new MultiKillCounter.MultiKillRevard { timeInterval = 1f, nameKill = n }).ToArray());
        });
        Host.Run(1.5f);
        string Shown() => Get<Text>(scale, "textProgress").text + "/" + Get<Text>(scale, "textKill").text + "/" + Get<Image>(scale, "sliderProress").fillAmount
            + "/" + streak.GetComponent<Text>().text;
        Assert.Equal("0/2/0/", Shown());
        Saves.AddManualKill();
        // One kill gives rank 0, 1 kill left, and a fill of 1/2.
        Assert.Equal("0/1/0.5/ ", Shown());
        Host.Run(0.5f);
        Saves.AddManualKill();
        // The second kill, inside the 1-second interval, reaches rank 1, with 5 - 2 = 3 kills
        // left, and names the streak.
        Assert.Equal("1/3/0/Double", Shown());
        Assert.True(scale.GetComponent<Animator>().GetBool("LevelUp") && streak.GetComponent<AudioSource>().isPlaying);
        Saves.AddManualKill();
        Saves.AddManualKill();
        // At 4 kills, 1 is left, and the fill is (4 - 2) / (5 - 2) ≈ 0.667.
        Assert.Equal("1/1/0.6666667/Double", Shown());
        Host.Run(3.1f);
        // After 3.1 seconds, both the LevelUp and ShowText flags are cleared.
        Assert.False(scale.GetComponent<Animator>().GetBool("LevelUp") || streak.GetComponent<Animator>().GetBool("ShowText"));
        Saves.AddManualKill();
        // The last rank shows 0 left and a full bar.
        Assert.Equal("2/0/1/ ", Shown());
    }

    [Fact]
    public void ASelectedSpellSpendsASavedChargeReloadsAndHurtsTheZombiesAroundItsImpactWithItsPower()
    {
        Saves.SetSpellUpgrade(ID_Spell.TNT, 1);
        Saves.SetCountSpells(ID_Spell.TNT, 3);
        Level(shooting: false);
        Play();
        // Mine has no saved charges, so its button stays hidden while the TNT button shows.
        var tnt = Spell(ID_Spell.TNT, Impact("Spells/TNT", 1f, 3f), reload: 2f);
        var mine = Spell(ID_Spell.Mine, Impact("Spells/Mine", 1f, 3f));
        Host.Frame();
        Assert.True(tnt.gameObject.activeSelf);
        Assert.False(mine.gameObject.activeSelf);
        Assert.True(Host.RunUntil(() => Zombies.Count == 2));
        Zombie near = Zombies[0], far = Zombies[1];
        Assert.NotNull(tnt.TryUseSpell(near.transform.position, Quaternion.identity));
        // A second use in the same frame fails while the spell reloads.
        Assert.Null(tnt.TryUseSpell(near.transform.position, Quaternion.identity));
        Host.Frame();
        // Only the zombie at the impact is hurt, from 10 to 4; the far one keeps 10.
        Assert.Equal((4f, 10f), (near.damageReceiver.hp, far.damageReceiver.hp));
        Assert.Equal(2, Saves.GetCountSpells(ID_Spell.TNT));
        Assert.Equal("2", Get<Text>(tnt, "countSpellsText").text);
        Host.Run(1f);
        // Halfway through the 2-second reload, the indicator is near 0.5.
        Assert.InRange(Get<Image>(tnt, "reloadIndicator").fillAmount, 0.45f, 0.55f);
        Kit.Click(Hud.pauseButton); // hiding the HUD stops the reload's coroutine
        Host.Frame();
        Kit.Click(Window<UIPause>().buttonContinue);
        // After continuing, 1.05 seconds more is enough, so the reload time from before the pause
        // still counts.
        Host.Run(1.05f);
        Assert.NotNull(tnt.TryUseSpell(near.transform.position, Quaternion.identity));
        Restart();
        // A restart does not give back the charges already spent.
        Assert.Equal(1, Saves.GetCountSpells(ID_Spell.TNT));
    }

    [Fact]
    public void ProjectilesAndSpawnedImpactsHurtTheZombiesWithTheSpellsPower()
    {
        Saves.SetSpellUpgrade(ID_Spell.FireJar, 1);
        Saves.SetSpellUpgrade(ID_Spell.Storm, 1);
        Saves.SetCountSpells(ID_Spell.FireJar, 1);
        Saves.SetCountSpells(ID_Spell.Storm, 1);
        Saves.AddSelectedSpell(ID_Spell.FireJar);
        Saves.AddSelectedSpell(ID_Spell.Storm);
        Level(shooting: false);
        Play();
        var jar = Spell(ID_Spell.FireJar, Kit.Prefab<Projectile>("Spells/Jar", p =>
            { Kit.Set(p, "speed", 10f); Kit.Set(p, "damage", 2f); Kit.Set(p, "radiusHit", 1f); Kit.Set(p, "prefabImpact", null); }).gameObject);
        var storm = Spell(ID_Spell.Storm, Kit.Prefab<ObjectSpawner>("Spells/Storm", s =>
            { Kit.Set(s, "prefabs", new[] { Impact("Spells/Hit", 0.5f, 1f) }); Kit.Set(s, "count", 2); }).gameObject);
        Zombie zombie = NextZombie();
        // Thrown 1 unit from the zombie at speed 10, the jar arrives after about 0.1 seconds.
        jar.TryUseSpell(zombie.transform.position - Vector3.right, Quaternion.identity, zombie.transform.position);
        Host.Run(0.05f);
        Assert.Equal(10f, zombie.damageReceiver.hp);
        Host.Run(0.1f);
        // The jar takes the zombie from 10 to 6, and the two storm impacts then take it to 2.
        Assert.Equal(6f, zombie.damageReceiver.hp);
        storm.TryUseSpell(zombie.transform.position, Quaternion.identity);
        Host.Run(0.05f);
        Assert.Equal(2f, zombie.damageReceiver.hp);
    }

    [Fact]
    public void TrapsGoOffWhenAZombieComesAndThoseLeftGiveTheirChargeBackWhenTheSceneIsCleared()
    {
        Saves.SetCountSpells(ID_Spell.Mine, 2);
        Saves.AddSelectedSpell(ID_Spell.Mine);
        Level(shooting: false);
        Play();
        var mine = Spell(ID_Spell.Mine, Kit.Prefab<TriggerInvoker>("Spells/Mine", t =>
            { t.id = ID_Spell.Mine; Kit.Set(t, "radius", 1f); Kit.Set(t, "prefabImpact", Impact("Spells/Boom", 2f, 4f)); }).gameObject);
        Host.Frame();
        // The zombie meets the mine at x 15 first and sets it off at x 15.9 to 16, within the
        // mine's 1-unit radius. The mine at x -5 is never reached.
        mine.TryUseSpell(new Vector2(15f, 0f), Quaternion.identity);
        mine.TryUseSpell(new Vector2(-5f, 0f), Quaternion.identity);
        Assert.Equal(2, SceneObjectsRegistry.instance.trigeredSpells.Count);
        Zombie zombie = NextZombie();
        Assert.True(Host.RunUntil(() => zombie.damageReceiver.hp < 10f));
        Assert.InRange(zombie.transform.position.x, 15.9f, 16f);
        Assert.Equal(6f, zombie.damageReceiver.hp);
        Assert.Single(SceneObjectsRegistry.instance.trigeredSpells);
        Assert.Equal(0, Saves.GetCountSpells(ID_Spell.Mine));
        GamePlayManager.instance.ToMetaGameState();
        // Returning to the meta game gives back the charge of each unfired trap, then removes the
        // trap within 0.6 seconds.
        Assert.Equal(1, Saves.GetCountSpells(ID_Spell.Mine));
        Host.Run(0.6f);
        Assert.Null(Kit.Find<TriggerInvoker>());
    }

    [Fact]
    public void PauseStopsTimeAndEverySoundUntilContinueAndMenuGoesBackToTheBase()
    {
        Level();
        Play();
        Host.Frame();
        var sound = Kit.Make<AudioSource>();
        sound.Play();
        int paused = 0, unpaused = 0;
        UIGamePlay.OnGamePaused += () => paused++;
        UIGamePlay.OnGameUnPaused += () => unpaused++;
        Kit.Click(Hud.pauseButton);
        Host.Frame();
        // Pausing stops time, hides the HUD and pauses every playing sound.
        Assert.Equal((0f, 1, false), (Time.timeScale, paused, Hud.gameObject.activeSelf));
        Assert.True(sound.isPaused);
        Kit.Click(Window<UIPause>().buttonContinue);
        Assert.Equal((1f, 1, true), (Time.timeScale, unpaused, Hud.gameObject.activeSelf));
        Assert.True(sound.isPlaying);
        Host.Run(0.6f);
        Assert.Null(Window<UIPause>());

        Kit.Click(Hud.pauseButton);
        Host.Frame();
        Kit.Click(Window<UIPause>().buttonMenu);
        Assert.True(GamePlayManager.instance.IsMetaGame && UIMetaGame.instance.gameObject.activeSelf);
        // Leaving through the menu restores the time scale, even though it was paused.
        Assert.Equal((1f, false), (Time.timeScale, Hud.gameObject.activeSelf));
    }

    [Fact]
    public void RestartFromThePauseAsksFirstAndSettingsOpenOverIt()
    {
        Level();
        Play();
        Host.Frame();
        MusicBox.instance.audioPlayer.Play();
        Kit.Click(Hud.pauseButton);
        Host.Frame();
        Kit.Click(Window<UIPause>().buttonRestart);
        // Restart closes the pause window before the confirm window opens, and "No" brings the
        // pause back.
        Host.Run(0.6f);
        Assert.Null(Window<UIPause>());
        Assert.Equal(LocalizationFacade.GetTextById("QuestionRestart"), Window<UIWindowConfirm>().textMessage.text);
        Kit.Click(Window<UIWindowConfirm>().buttonNot);
        Host.Frame();
        var pause = Window<UIPause>();
        Kit.Click(pause.buttonSetting);
        Host.Frame();
        Assert.False(pause.gameObject.activeSelf);
        // The music plays while the settings are open and is paused again when they close.
        Assert.True(MusicBox.instance.audioPlayer.isPlaying);
        Kit.Click(Window<UIWindowSetting>().buttonClose);
        Assert.True(pause.gameObject.activeSelf && MusicBox.instance.audioPlayer.isPaused);

        Kit.Click(pause.buttonRestart);
        Host.Run(0.6f);
        Kit.Click(Window<UIWindowConfirm>().buttonYes);
        Assert.True(Host.RunUntil(() => !GamePlayManager.instance.IsMetaGame && Zombies.Count > 0));
        // A confirmed restart starts a new level with time running.
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void VictoryPaysTheStarBonusSavesTheStarsAndOpensTheNextLevel()
    {
        Level();
        Play();
        Host.Frame();
        // Taking 20 of the home's 100 HP still wins, with 2 stars.
        Home.instance.damageReceiver.TakeDamage(20f);
        Assert.True(Host.RunUntil(() => Window<UIWindowVictory>() != null));
        Assert.Equal(10, GamePlayManager.instance.CollectedMoney);
        // The next level opens as soon as the victory window appears.
        Assert.Equal(1, Saves.IndexLastOpenLevel);
        var victory = Window<UIWindowVictory>();
        Host.Frame();
        // Exit stays locked until the score count ends, within 2.1 seconds.
        Assert.False(victory.buttonExit.interactable);
        Host.Run(2.1f);
        Assert.Equal(2, Saves.GetCountStarsForLevel(0, 0));
        // The saved money ends at 90, which includes the 10 collected in the level.
        Assert.Equal(("90", 90), (victory.textCountScores.text, Saves.Money));
        Kit.Click(victory.buttonExit);
        Assert.True(GamePlayManager.instance.IsMetaGame);
        Assert.Equal(1, Saves.IndexSelectedLevel);
        Assert.Null(Window<UIWindowNewSeason>());
    }

    [Fact]
    public void WinningTheLastLevelOfASeasonShowsTheNewSeasonWindow()
    {
        // Winning the last level moves to season 1, level 0. The new-season window holds time at 0
        // for about 2 seconds.
        Select(UserSave.maxIndexOfLevel);
        Level();
        Play();
        Assert.True(Host.RunUntil(() => Window<UIWindowVictory>() != null));
        Host.Run(2.1f);
        Kit.Click(Window<UIWindowVictory>().buttonExit);
        Host.Frame();
        Assert.Equal((1, 0), (Saves.IndexSelectedSeason, Saves.IndexSelectedLevel));
        Assert.Equal(0f, Time.timeScale);
        Assert.NotNull(Window<UIWindowNewSeason>());
        Host.Run(2.05f);
        Assert.Null(Window<UIWindowNewSeason>());
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void AResurrectionRestoresTheFallenHomeAndPlayGoesOn()
    {
        Saves.CountResurrection = 1;
        GunBase gun = Level(shooting: false);
        Play();
        Host.Frame();
        // A fatal hit with a resurrection in hand pauses time and hides the HUD until the player
        // answers.
        Home.instance.damageReceiver.TakeDamage(100f);
        Assert.Equal((0f, false), (Time.timeScale, Hud.gameObject.activeSelf));
        Host.Frame();
        Kit.Click(Window<UIWindowResurrection>().buttonResurrection);
        // Using the resurrection spends it, restores the home fully and resumes play.
        Assert.Equal((0, 1f, 1f, true), (Saves.CountResurrection, Home.instance.damageReceiver.progress, Time.timeScale, Hud.gameObject.activeSelf));
        // Shooting is turned back on so the level can still be won.
        gun.SetShootingPaused(false);
        Assert.True(Host.RunUntil(() => Window<UIWindowVictory>() != null));
        Assert.Null(Window<UIWindowDefeat>());
    }

    void FallAndWaitOut()
    {
        Host.Frame();
        Assert.True(Host.RunUntil(() => !GamePlayManager.instance.IsMetaGame));
        Host.Frame();
        Home.instance.damageReceiver.TakeDamage(100f);
        // Left unanswered, the resurrection window closes within 4.6 seconds and time runs again.
        Host.Run(4.6f);
        Assert.Null(Window<UIWindowResurrection>());
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void WithoutResurrectionsTheBuyWindowOpensAndRefusalOrTimeoutEndsInDefeatThatCanBeRestarted()
    {
        Level(shooting: false);
        Play();
        Host.Frame();
        int ended = 0;
        GamePlayManager.instance.OnGameEnded += () => ended++;
        Home.instance.damageReceiver.TakeDamage(100f);
        Host.Frame();
        // With no resurrections, the button opens the buy window. Closing that window ends the
        // game once, with time running.
        Kit.Click(Window<UIWindowResurrection>().buttonResurrection);
        Host.Frame();
        Kit.Click(Window<UIWindowBuyResurrection>().buttonClose);
        Host.Frame();
        Assert.Equal((1, 1f), (ended, Time.timeScale));
        Host.Run(2.1f);
        Kit.Click(Window<UIWindowDefeat>().buttonRestart);
        FallAndWaitOut();
        Assert.NotNull(Window<UIWindowDefeat>());
    }

    [Fact]
    public void EverySecondDefeatInARowTriesAnAdAfterAConnectionCheck()
    {
        using var server = new LocalServer();
        Host.DeliverAds(true);

        Level(shooting: false);
        Play();
        FallAndWaitOut();
        // The first defeat sends no request.
        Assert.Empty(server.Requests);
        Host.Run(2.1f);
        Kit.Click(Window<UIWindowDefeat>().buttonRestart);
        FallAndWaitOut();
        // The processing screen is a window whose type is exactly UIWindow.
        bool Processing() => Object.FindObjectsOfType<UIWindow>().Any(w => w.GetType() == typeof(UIWindow));
        LocalServer.WaitFor(() => !Processing());
        // The second defeat in a row checks the connection once before the ad.
        Assert.Single(server.Requests);
        Assert.False(Processing());
        Host.Run(2f);
        Kit.Click(Window<UIWindowDefeat>().buttonExit);
        Assert.True(GamePlayManager.instance.IsMetaGame);
    }

    [Fact]
    public void TheBonusZombieGivesItsAwardsByChanceWhenKilledAndSnowDecorComesAndGoes()
    {
        Level(shooting: false);
        var bonus = Kit.Prefab<Zombie_Bonus>("Bonus", b =>
        {
            Kit.Set(b.gameObject.AddComponent<DamageReceiver>(), "maxHP", 5f);
            b.speed = 1f;
            Kit.Set(b, "lifeTime", 1f);
            // A chance of 100 always pays and a chance of 0 never does, so a kill gives exactly 3
            // money and no Wind charge.
            b.awards = new[] { new Zombie_Bonus.AwardConfig { type = ID_Award.Money, minCount = 3, maxCount = 3, chance = 100 },
                new Zombie_Bonus.AwardConfig { type = ID_Award.SpellCount, idSpell = ID_Spell.Wind, minCount = 1, maxCount = 1, chance = 0 } };
        });
        Play();
        Host.Frame();
        var killed = Object.Instantiate(bonus);
        var left = Object.Instantiate(bonus);
        Host.Frame();
        Host.Click(killed.gameObject);
        Assert.Equal((3, 3, 0), (GamePlayManager.instance.CollectedMoney, Saves.Money, Saves.GetCountSpells(ID_Spell.Wind)));
        Host.Run(1.1f);
        Assert.True(killed == null && left == null);
        // The zombie that runs out its 1-second lifetime pays nothing.
        Assert.Equal(3, Saves.Money);

        var snow = Kit.Make<SpawnerSnow>(s =>
        {
            s.prefabsEnemy = new[] { Kit.Prefab<CircleCollider2D>("Snow").gameObject };
            s.BG.position = new Vector3(10f, 0f, 0f);
            s.offset = new Vector2(0f, 2f);
            s.spawnAreaSize = new Vector2(3f, 1f);
            s.lifeTimeEnemy = 1f;
            // At 2 per second, the first flake appears within 0.55 seconds and disappears after
            // its 1-second lifetime.
            s.spawnPerSeconds = 2f;
        });
        Host.Run(0.55f);
        var flake = Kit.Find<CircleCollider2D>();
        // The flake lands around the background's position plus the offset (x 10, y 2), inside the
        // checked range.
        Assert.InRange(flake.transform.position.x, 7f, 13f);
        Assert.InRange(flake.transform.position.y, 1f, 3f);
        Host.Run(1f);
        Assert.True(flake == null);
    }

    static T Get<T>(object c, string field) => (T)c.GetType().GetField(field,
        System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public).GetValue(c);
}
