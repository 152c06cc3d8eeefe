/*
 * Drives the base of the game end to end through xUnit facts. Each test boots the GamePlay scene
 * through Boot or a scene kit, presses the same buttons a player would, and then checks the shared
 * singletons and the UserSaves instance. Click advances one frame after each press so the effects
 * land before the asserts read them. Restart is used between boots to show that values come back
 * from the save. Host supplies cloud files, sign-in, scene loading, keys and time.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The base: hub, weapon slots, buildings, level map, main menu, camera, music and counters.
public class BaseTests : GameTest
{
    static UserSaves Save => UserSaves.instance;
    static UIMetaGame Hub => UIMetaGame.instance;
    /// <summary>
    /// Current shop window; after a close plus one second of running, the tests expect it to
    /// compare equal to null.
    /// </summary>
    static UIWindowShop ShopWindow => UIWindowShop.instance;

    /// <summary>
    /// Registers the shop, boots GamePlay and runs one frame so objects created by the boot have
    /// had their first update before a test reads them.
    /// </summary>
    static void Boot()
    {
        BaseKit.Shop();
        Scenes.BootGamePlay();
        Host.Frame();
    }

    /// <summary>
    /// Every UI press in this class goes through here; the extra frame lets work done on the next
    /// update land before the asserts.
    /// </summary>
    static void Click(Component c) { Kit.Click(c); Host.Frame(); }

    /// <summary>
    /// True when c has a child at the path prefab plus Unity's (Clone) suffix, which instantiated
    /// copies carry; tells which grade of a building was built.
    /// </summary>
    static bool Built(Component c, string prefab) => c.transform.Find(prefab + "(Clone)") != null;

    /// <summary>
    /// Label text as the UI shows it: the localized word, a space, then the number, so
    /// Word("Season", 3) is the Season text followed by " 3".
    /// </summary>
    static string Word(string id, int n) => LocalizationFacade.GetTextById(id) + " " + n;

    /// <summary>
    /// Label text of the T returned by Kit.Find, read from the Text on the same object.
    /// </summary>
    static string Text<T>() where T : Component => Kit.Find<T>().GetComponent<Text>().text;

    [Fact]
    public void HubPlayNeedsAWeaponThenStartsTheLevelAndPushesTheSave()
    {
        // Signed in before booting so that pressing Play pushes the save, which the UserSave cloud
        // key shows below.
        Host.SignIn(true);
        Boot();
        // With no weapon placed, Play is blocked and the warning shows; adding the weapon to the
        // save hides the warning without waiting a frame.
        Assert.False(Hub.buttonPlay.interactable);
        Assert.True(Hub.textWarning.enabled);
        Save.AddInstancedWeapon(ID_Weapon.Gun, ID_SlotWeapon.FirstSlot);
        Assert.False(Hub.textWarning.enabled);
        Click(Hub.buttonPlay);
        Assert.False(GamePlayManager.instance.IsMetaGame);
        Assert.Contains("UserSave", Host.CloudFiles.Keys);
        // Starting the level hides the hub and every building's meta-game panel; returning to the
        // meta game shows all of them again.
        Assert.False(Hub.gameObject.activeSelf || UIWall.instance.gameObject.activeSelf || UIHome.instance.gameObject.activeSelf
            || Shop.instance.uiMetaGame.activeSelf || FactoryUI.instance.uiMetaGame.activeSelf);
        Host.Run(1f);
        GamePlayManager.instance.ToMetaGameState();
        Assert.True(Hub.gameObject.activeSelf && UIWall.instance.gameObject.activeSelf && UIHome.instance.gameObject.activeSelf
            && Shop.instance.uiMetaGame.activeSelf && FactoryUI.instance.uiMetaGame.activeSelf);
    }

    [Fact]
    public void HubWindowsHideTheHubUntilTheyClose()
    {
        // The setting window and a plain window renamed BuyResurrection are registered before boot
        // so the hub buttons can open them.
        var setting = BaseKit.Window<UIWindowSetting>(ID_Window.WindowSetting);
        BaseKit.Window<UIWindow>(ID_Window.UIWindowBuyResurrection, w => w.name = "BuyResurrection");
        Boot();
        // Meta bounds 100 wide give a 100-pixel drag room to move the camera, so Drag's returned
        // displacement shows whether panning is blocked.
        Kit.Set(CameraController.instance, "m_MetaGameBounds", new Bounds(Vector3.zero, new Vector3(100f, 10f, 0f)));
        Click(Hub.buttonSetting);
        Assert.False(Hub.gameObject.activeSelf);
        // Drag returns how far the camera moved: zero while a hub window is open, non-zero once it
        // closes.
        Assert.Equal(0f, BaseKit.Drag(-100f));
        Click(Kit.Find<UIWindowSetting>().buttonClose);
        Assert.True(Hub.gameObject.activeSelf);
        Assert.NotEqual(0f, BaseKit.Drag(-100f));

        // The shop opened from the hub starts on tab 0 and hides the hub until closed.
        Click(Hub.buttonShop);
        Assert.Equal(0, ShopWindow.indexSelectedTap);
        Assert.False(Hub.gameObject.activeSelf);
        Click(ShopWindow.buttonClose);
        // A second of running after the close lets the window go, so ShopWindow then compares
        // equal to null.
        Host.Run(1f);
        Assert.True(Hub.gameObject.activeSelf && ShopWindow == null);

        // The coins button opens the shop with the money tab enabled and the weapon tab disabled.
        Click(Hub.buttonAddCoins);
        Assert.True(ShopWindow.moneyTap.enabled && !ShopWindow.weaponTap.enabled);
        Click(ShopWindow.buttonClose);
        Host.Run(1f);

        Click(Hub.buttonAddResurrection);
        // GameObject.Find matches the name Unity gives the instance of the prefab renamed above.
        Assert.NotNull(GameObject.Find("BuyResurrection(Clone)"));
        Assert.False(Hub.gameObject.activeSelf);
    }

    [Fact]
    public void HubMapAndCasinoLoadTheirScenes()
    {
        Host.SignIn(true);
        Boot();
        // Leaving for the map loads LevelsMap, so GamePlay is booted again before trying the
        // casino, whose load also pushes the save.
        Click(Hub.buttonMap);
        Assert.Equal("LevelsMap", Host.ActiveScene);
        Scenes.BootGamePlay();
        Host.Frame();
        Click(Hub.buttonToCasino);
        Assert.Equal("Casino", Host.ActiveScene);
        Assert.Contains("UserSave", Host.CloudFiles.Keys);
    }

    [Fact]
    public void LeaderboardIsUsableOnlyWhileSignedIn()
    {
        // Signed out at boot, so the leaderboard button is not interactable; after signing in the
        // scene is booted again and one click shows the leaderboard once.
        Boot();
        Assert.False(Hub.buttonToLeaderBoard.interactable);
        Host.SignIn(true);
        Scenes.BootGamePlay();
        Host.Frame();
        Click(Hub.buttonToLeaderBoard);
        Assert.Equal(1, Host.LeaderboardShownCount);
    }

    [Fact]
    public void TutorialLockCoversTheCasinoButton()
    {
        Boot();
        // A tutorial task that disables all buttons: the first casino click does nothing and the
        // scene stays GamePlay, while after 1.5 s the same click loads the casino.
        Kit.Make<Task_Empty>(t => t.useDisableAllButtons = true);
        Host.Frame();
        Click(Hub.buttonToCasino);
        Assert.Equal("GamePlay", Host.ActiveScene);
        Host.Run(1.5f);
        Click(Hub.buttonToCasino);
        Assert.Equal("Casino", Host.ActiveScene);
    }

    [Fact]
    public void HubOpensTheDailyBonusOnceADayOverItselfAndItsDayMovesOnWithTheCalendar()
    {
        // The tutorials flag is set before any boot; with it, entering GamePlay is expected to
        // open the daily bonus by itself.
        Save.SetAbstractStringState(true, "AllTutorialsCompleted");
        // Local helper: registers a bonus window whose seven days each pay money equal to their
        // day number, boots GamePlay, runs 0.1 s and returns the window, or null when none opened.
        UIWindowBonus Start()
        {
            BaseKit.Window<UIWindowBonus>(ID_Window.UIWindowBonus, w => w.days = Enumerable.Range(1, 7).Select(d =>
                CasinoKit.Day(w, new UIDayReward.DailyReward { type = UIDayReward.TypeReward.Money, count = d })).ToArray());
            Host.RegisterScene("GamePlay", Scenes.GamePlay);
            Host.Boot("GamePlay");
            Host.Run(0.1f);
            return Kit.Find<UIWindowBonus>();
        }
        var bonus = Start();
        // First visit: day 1 is today (D), day 2 tomorrow (M), the rest not soon (N), per
        // CasinoKit.State; collecting day 1 adds its 1 coin and brings the hub back.
        Assert.Equal("DMNNNNN", new string(bonus.days.Select(CasinoKit.State).ToArray()));
        Assert.False(Hub.gameObject.activeSelf);
        int money = Save.Money;
        Click(bonus.buttonGetReward);
        Assert.True(Save.Money == money + 1 && Hub.gameObject.activeSelf);
        // After a restart on the same calendar day no bonus window opens.
        Restart();
        Assert.Null(Start());
        Restart();
        // Moving the cycle start one day earlier acts as a new day: day 1 reads received, day 2
        // today and day 3 tomorrow.
        Save.RewardCycleStartDay--;
        Assert.Equal("RDMNNNN", new string(Start().days.Select(CasinoKit.State).ToArray()));
    }

    [Fact]
    public void SlotOpensWithTheHomeGradeAndOpensTheShopForItself()
    {
        Boot();
        // The second slot starts locked behind its lattice; a sprite is assigned so the door swap
        // on unlock can be checked.
        var slot = Home.instance.secondWeaponSlot;
        slot.spriteOpenDoor = Resources.Load<Sprite>("door");
        Assert.True(slot.isLocked && slot.windowLattice.activeSelf && !slot.button.gameObject.activeSelf);
        // The home upgrade takes all 100 coins, giving home grade 1 and replacing the Home/0
        // building with Home/1, which unlocks the slot and opens its door.
        Save.Money = 100;
        Click(UIHome.instance.buttonUpgrade);
        Assert.Equal((0, 1), (Save.Money, Save.HomeUpgrade));
        Assert.True(Built(Home.instance, "Home/1") && !Built(Home.instance, "Home/0"));
        Assert.False(slot.isLocked || slot.windowLattice.activeSelf);
        Assert.Equal(slot.spriteOpenDoor, slot.door.sprite);
        // Clicking the unlocked slot opens the shop bound to this slot and hides both the hub and
        // the slot.
        Click(slot.button);
        Assert.Same(slot, ShopWindow.currentWeaponSlot);
        Assert.False(Hub.gameObject.activeSelf || slot.gameObject.activeSelf);
    }

    [Fact]
    public void PlacedWeaponFollowsConfigSaveUpgradesAndPlay()
    {
        Boot();
        // The first slot gets a weapon and the second stays empty, to check the opposite
        // visibility of their additional objects.
        var (full, empty) = (Home.instance.firstWeaponSlot, Home.instance.secondWeaponSlot);
        Save.HomeUpgrade = 1;
        full.place.position = new Vector3(3f, 1f, 0f);
        // The gun is placed in the scene and recorded in the save separately; it spawns at the
        // slot's place position with attack distance 10.
        full.InstanceWeaponInSlot(ID_Weapon.Gun2);
        Save.AddInstancedWeapon(ID_Weapon.Gun2, full.id);
        var gun = full.instancedWeapon.GetComponent<GunBase>();
        Assert.Equal((new Vector3(3f, 1f, 0f), 10f), (gun.transform.position, gun.DistanceAttack));
        // Raising Gun2's saved upgrade to 3 updates the live gun at once: 10 becomes 13.
        Save.SetWeaponUpgrade(ID_Weapon.Gun2, 3);
        Assert.Equal(13f, gun.DistanceAttack);

        // In gameplay only the occupied slot's extra object is active; back in the meta game the
        // empty slot's object shows again.
        full.additionalObjects = new[] { new GameObject() };
        empty.additionalObjects = new[] { new GameObject() };
        GamePlayManager.instance.ToGamePlayState();
        Assert.True(full.additionalObjects[0].activeSelf && !empty.additionalObjects[0].activeSelf);
        Host.Run(1f);
        GamePlayManager.instance.ToMetaGameState();
        Assert.True(empty.additionalObjects[0].activeSelf);

        // After a restart and boot the gun is rebuilt from the save with the upgraded distance.
        Restart();
        Boot();
        Assert.Equal(13f, Home.instance.firstWeaponSlot.instancedWeapon.GetComponent<GunBase>().DistanceAttack);
    }

    [Fact]
    public void TakeOffRemovesTheWeaponFromSaveAndScene()
    {
        Boot();
        var slot = Home.instance.firstWeaponSlot;
        slot.InstanceWeaponInSlot(ID_Weapon.Gun);
        Save.AddInstancedWeapon(ID_Weapon.Gun, slot.id);
        var gun = slot.instancedWeapon;
        // The slot button opens the shop; the weapon tab's first additional window holds the
        // take-off button for this slot.
        Click(slot.button);
        Click(ShopWindow.weaponTap.additionalWindows[0].GetComponent<ActiveWeaponSlot>().buttonTakeOff);
        // Taking off clears the save record, destroys the gun and empties the slot, which blocks
        // Play again.
        Assert.Equal(0, Save.CountInstancedWeapon);
        Assert.True(gun == null && !slot.isContainsWeapon);
        Assert.False(Hub.buttonPlay.interactable);
    }

    [Fact]
    public void UpgradesPayAndRaiseTheGradeWithTheGradesBuilding()
    {
        Boot();
        // 300 coins pay for three grade-1 upgrades of 100 each, leaving 0.
        Save.Money = 300;
        Click(UIWall.instance.buttonUpgrade);
        Click(Shop.instance.buttonUpgrade);
        Click(FactoryUI.instance.buttonUpgrade);
        Assert.Equal((0, 1, 1, 1), (Save.Money, Save.WallUpgrade, Save.ShopUpgrade, Save.FactoryUpgrade));
        // At grade 1 the wall swaps its building, has 100 hp and plays the upgrade sound; the
        // grade survives a restart.
        Assert.True(Built(Wall.instance, "Wall/1") && !Built(Wall.instance, "Wall/0"));
        Assert.Equal(100f, Wall.instance.damageReceiver.hp);
        Assert.True(MusicBox.instance.audioUp.isPlaying);
        Restart();
        Boot();
        Assert.True(Built(Wall.instance, "Wall/1"));
    }

    [Fact]
    public void WithoutMoneyTheShopOpensOnTheCoinsTab()
    {
        Boot();
        // With no money each of the four paid buttons opens the shop on the coins tab and hides
        // the hub; each pass closes the shop and waits a second so the next press opens a fresh
        // window.
        foreach (Button upgrade in new[] { UIHome.instance.buttonUpgrade, UIWall.instance.buttonUpgrade, FactoryUI.instance.buttonBuyBox, Shop.instance.buttonUpgrade })
        {
            Click(upgrade);
            Assert.True(ShopWindow.moneyTap.enabled && !Hub.gameObject.activeSelf);
            Click(ShopWindow.buttonClose);
            Host.Run(1f);
        }
        // With this switch off, an unaffordable upgrade opens nothing and the shop grade stays 0.
        Shop.instance.isOpenShopIfNotMoney = false;
        Click(Shop.instance.buttonUpgrade);
        Assert.True(ShopWindow == null && Hub.gameObject.activeSelf);
        Assert.Equal(0, Save.ShopUpgrade);
    }

    [Fact]
    public void FactoryFillsBottlesOverTimeAndSellsThem()
    {
        Boot();
        var factory = FactoryUI.instance;
        // A box costs all 50 coins and starts an empty batch of 10 bottles.
        Save.Money = 50;
        Click(factory.buttonBuyBox);
        Assert.Equal((0, 1, "0/10"), (Save.Money, Save.CountBoxes, factory.textCountBottels.text));
        // Moves the factory timestamp 3 minutes back in ticks; the next frame shows 3 of 10
        // bottles filled.
        Save.TimePointStopFactoryWork -= 3 * 60 * System.TimeSpan.TicksPerSecond;
        Host.Frame();
        Assert.Equal("3/10", factory.textCountBottels.text);
        // Selling the 3 bottles pays 6, two coins each, empties the stock and plays the sell
        // sound.
        Click(factory.buttonSellBottels);
        Assert.Equal((6, 0), (Save.Money, Save.CountBottels));
        Assert.True(MusicBox.instance.audioSell.isPlaying);
        // With nine boxes and the stop time reset to 0, the fill is capped at
        // UserSave.MaxCountBottels.
        Save.CountBoxes = 9;
        Save.TimePointStopFactoryWork = 0;
        Host.Frame();
        Assert.Equal(UserSave.MaxCountBottels, Save.CountBottels);
    }

    [Fact]
    public void FactoryTutorialUpgradeGivesTheMoneyAndTheButtonIsRestored()
    {
        Boot();
        var factory = FactoryUI.instance;
        // With the listeners removed only the tutorial path runs; it raises the factory to grade 1
        // without spending, so money stays 0.
        factory.buttonUpgrade.onClick.RemoveAllListeners();
        factory.OnClickButtonUpgradeForTutorial();
        Assert.Equal((0, 1), (Save.Money, Save.FactoryUpgrade));
        // Restoring the normal handler makes the next upgrade pay 100 for grade 2.
        factory.RestoreButtonUpgade();
        Save.Money = 100;
        Click(factory.buttonUpgrade);
        Assert.Equal((0, 2), (Save.Money, Save.FactoryUpgrade));
    }

    [Fact]
    public void LevelMapBrowsesTheOpenSeasonsAndPlaysTheClickedLevel()
    {
        Save.IndexLastOpenSeason = 1;
        Save.IndexLastOpenLevel = 1;
        Save.SetCountStarsForLevel(0, 1, 2);
        BaseKit.LevelsMap();
        Host.Boot("LevelsMap");
        var map = Kit.Find<UILevelMap>();
        // Summarizes the first three level tiles: a fixed slice of each tile sprite's name, then a
        // slice of each star sprite's name or - for a hidden star, with tiles joined by commas.
        string Tiles() => string.Join(",", map.buttonsLevel.Take(3).Select(b => b.targetGrapics.sprite.name[6..9]
            + string.Concat(b.stars.Select(s => s.enabled ? s.sprite.name[6..8] : "-"))));
        Assert.Equal("SelDiDiDi,UnlDiDiDi,UnlDiDiDi", Tiles());
        // Previous shows season index 0, labelled Season 1; Next returns to index 1, the last open
        // season, so Next turns non-interactable and only background bg1 is found.
        Click(map.buttonPreviousSeason);
        Assert.Equal(Word("Season", 1), Text<SeasonNumber>());
        Click(map.buttonNextSeason);
        Assert.Equal("UnlEnEnDi,UnlDiDiDi,Loc---", Tiles());
        Assert.False(map.buttonNextSeason.interactable || GameObject.Find("bg0") || !GameObject.Find("bg1"));
        Assert.Equal(Word("Season", 2), Text<SeasonNumber>());
        // Clicking the second tile selects season 1, level 1 and loads GamePlay.
        Click(map.buttonsLevel[1].targetButton);
        Assert.Equal((1, 1, "GamePlay"), (Save.IndexSelectedSeason, Save.IndexSelectedLevel, Host.ActiveScene));
    }

    [Fact]
    public void LevelLabelsFollowTheSelectionAndTheLanguage()
    {
        BaseKit.LevelsMap();
        Host.Boot("LevelsMap");
        // Indices are zero-based while labels count from 1: level index 4 shows Level 5, season
        // index 2 shows Season 3, and the combined label joins them with three spaces.
        Save.IndexSelectedLevel = 4;
        Save.IndexSelectedSeason = 2;
        string level = Word("Level", 5);
        Assert.Equal((level, Word("Season", 3) + "   " + level), (Text<LevelNumber>(), Text<SeasonAndLevelNumber>()));
        // After a language switch the Level word differs, and the labels are expected to show the
        // new language's text.
        LocalizationFacade.NextLanguage();
        Assert.NotEqual(level, Word("Level", 5));
        Assert.Equal((Word("Season", 3), Word("Level", 5)), (Text<SeasonNumber>(), Text<LevelNumber>()));
    }

    [Fact]
    public void MainMenuPlaySettingsAndQuitQuestion()
    {
        // Setting, confirm and shop windows are registered before the menu is built so its buttons
        // and Escape can open them.
        BaseKit.Window<UIWindowSetting>(ID_Window.WindowSetting);
        BaseKit.Window<UIWindowConfirm>(ID_Window.UIWindowConfirm);
        BaseKit.Shop();
        var menu = BaseKit.MainMenu();
        Host.Frame();
        Click(menu.buttonSetting);
        Click(menu.buttonShop);
        Assert.True(Kit.Find<UIWindowSetting>() && Kit.Find<UIWindowShop>());
        // Escape is pressed and released over two frames to raise the quit question; the first
        // pass answers No and the second Yes, and only Yes requests quit, while the menu is
        // disabled as long as the question is open.
        for (int i = 0; i < 2; i++)
        {
            Host.SetKey(KeyCode.Escape, true);
            Host.Frame();
            Host.SetKey(KeyCode.Escape, false);
            Host.Frame();
            var question = Kit.Find<UIWindowConfirm>();
            Assert.Equal(LocalizationFacade.GetTextById("QuitQuestion"), question.textMessage.text);
            Assert.False(menu.enabled);
            Click(i == 0 ? question.buttonNot : question.buttonYes);
            Assert.Equal(i == 1, Host.QuitRequested);
            Assert.True(menu.enabled);
            Host.Run(1f);
        }
        Assert.True(Save.GetAbstractStringState("AllTutorialsCompleted"));
        Click(menu.buttonPlay);
        Assert.Equal("LevelsMap", Host.ActiveScene);
    }

    [Fact]
    public void CameraPansWithinTheBoundsOfTheModeAndSlidesToTheGame()
    {
        Scenes.BootGamePlay();
        var camera = CameraController.instance;
        var animator = camera.GetComponentInChildren<Animator>();
        Kit.Set(camera, "m_MetaGameBounds", new Bounds(new Vector3(15f, 0f, 0f), new Vector3(40f, 10f, 0f)));
        Kit.Set(camera, "m_GamePlayBounds", new Bounds(new Vector3(5f, 0f, 0f), new Vector3(10f, 10f, 0f)));
        // Half the visible width in world units, taking a half-height of 5: 5 × width / height.
        float halfView = 5f * Screen.width / Screen.height;
        camera.transform.position = new Vector3(0f, 1f, -10f);
        // A 100-pixel drag to the left moves the camera 100 / width of the full view width,
        // leaving y and z unchanged.
        Assert.Equal(100f / Screen.width * 2 * halfView, BaseKit.Drag(-100f), 3);
        Assert.Equal((1f, -10f), (camera.transform.position.y, camera.transform.position.z));
        // The meta bounds span x from -5 to 35, so a huge drag clamps the camera centre at 35 -
        // halfView.
        BaseKit.Drag(-10000f);
        Assert.Equal(35f - halfView, camera.transform.position.x, 3);
        camera.SetPaused(true);
        Assert.Equal(0f, BaseKit.Drag(1000f));
        camera.SetPaused(false);
        // 0.5 puts the camera midway through its allowed range: halfway between -5 + halfView and
        // 35 - halfView is 15.
        camera.SetPosNormalized(0.5f);
        Assert.Equal(15f, camera.transform.position.x);
        // ToGame slides the camera: 13/60 s in it is at x = 1 with no animator trigger yet, and
        // 2/60 s later it sits at 0 with ToGame triggered once.
        camera.StartCoroutine(camera.ToGame());
        Host.Run(13f / 60f);
        Assert.Equal(1f, camera.transform.position.x, 3);
        Assert.Empty(animator.calls);
        Host.Run(2f / 60f);
        Assert.Equal((0f, "SetTrigger:ToGame"), (camera.transform.position.x, animator.calls.Single()));
        // Gameplay bounds span 0 to 10, so the clamp is 10 - halfView; after ToFactory the meta
        // clamp of 35 - halfView applies again, and the triggers are recorded in call order.
        BaseKit.Drag(-10000f);
        Assert.Equal(10f - halfView, camera.transform.position.x, 3);
        camera.ToFactory();
        camera.Shake();
        BaseKit.Drag(-10000f);
        Assert.Equal(35f - halfView, camera.transform.position.x, 3);
        Assert.Equal(new[] { "SetTrigger:ToGame", "SetTrigger:ToFactory", "SetTrigger:Shake" }, animator.calls);
    }

    [Fact]
    public void MusicPlaysEachGroupShuffledWithoutRepeats()
    {
        // A fixed seed makes the shuffle the same on every run.
        Random.InitState(3);
        Scenes.BootGamePlay(extra: () =>
        {
            var box = Kit.Find<MusicBox>();
            box.metaGameMusic = BaseKit.Tracks("meta", 3);
            box.gamePlayMusic = BaseKit.Tracks("game", 3);
        });
        var player = Kit.Find<MusicBox>().GetComponent<AudioSource>();
        var played = new System.Collections.Generic.List<string>();
        // Each pass records the meta track, switches to gameplay and records that track, then
        // switches back, so even entries are meta picks and odd entries gameplay picks.
        for (int i = 0; i < 3; i++)
        {
            Host.Run(0.1f);
            played.Add(player.clip.name);
            GamePlayManager.instance.ToGamePlayState();
            Host.Run(0.5f);
            played.Add(player.clip.name);
            GamePlayManager.instance.ToMetaGameState();
        }
        string last = player.clip.name;
        Host.Run(1.1f); // the track ends and the next base track follows
        Assert.True(player.clip.name != last && player.clip.name.StartsWith("meta"));
        Assert.True(player.isPlaying);
        // Three distinct names in three picks from each group of three means no track repeated
        // before its group was used up.
        Assert.Equal(3, played.Where((_, i) => i % 2 == 0).Distinct().Count(n => n.StartsWith("meta")));
        Assert.Equal(3, played.Where((_, i) => i % 2 == 1).Distinct().Count(n => n.StartsWith("game")));
        // A hub button click plays the audioClick source.
        Kit.Click(Hub.buttonMap);
        Assert.True(MusicBox.instance.transform.Find("audioClick").GetComponent<AudioSource>().isPlaying);
    }

    [Fact]
    public void CountersFollowTheSave()
    {
        Scenes.BootGamePlay();
        // The frame runs the counters' first update before the save changes; their texts then show
        // the new values.
        var money = Kit.Make<TextMoneyCounter>();
        var resurrections = Kit.Make<TextResurrectionCounter>();
        Host.Frame();
        Save.Money = 75;
        Save.CountResurrection = 2;
        Assert.Equal(("75", "2"), (money.textMoney.text, resurrections.text.text));
    }
}
