/*
 * Tests of the persistent player save as the game exposes it through UserSaves.instance. The tests
 * cover the default state, one change event per real change, values that survive Restart, level
 * opening with season wrap, star records that only rise, CloneMe as a deep copy, the upgrade of an
 * older stored save, cloud upload after a purchase, and the command runner. Each test changes the
 * live instance and then, where persistence matters, calls Restart and reads UserSaves.instance
 * again, because the old reference would no longer show what was stored.
 */
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class SaveTests : GameTest
{
    [Fact]
    public void NewPlayerStartsFromDefaultSaveAndEveryChangeIsRaisedAndKeptOverRestart()
    {
        // A player with nothing stored gets exactly the default save, compared through its full
        // JSON.
        UserSaves s = UserSaves.instance;
        Assert.Equal(JsonUtility.ToJson(s.defaultSavedData), s.GetSavedDataAsJsonString());
        int raised = 0;
        // One shared counter behind all fifteen handlers, so the final count proves both that each
        // setter raised its event and that nothing fired twice.
        s.OnMoneyChanged += () => raised++; s.OnSpinsChanged += () => raised++; s.OnResurrectionChanged += () => raised++;
        s.OnChangeHomeGrade += g => raised++; s.OnChangeWallGrade += g => raised++; s.OnChangeShopGrade += g => raised++; s.OnChangeFactoryGrade += g => raised++;
        s.OnChangeWeaponGrade += w => raised++; s.OnBuyWeaponTutorial += () => raised++; s.OnInstanceWeapon += () => raised++;
        s.OnChangeSpellGrade += w => raised++; s.OnChangeCountSpells += (w, n) => raised++; s.OnChangeSelectedSpells += a => raised++;
        s.OnChangeSelectedLevel += i => raised++; s.OnChangeSelectedSeason += i => raised++;
        s.Money = 150; s.Spins = 4; s.CountResurrection = 2;
        s.HomeUpgrade = 3; s.WallUpgrade = 2; s.ShopUpgrade = 1; s.FactoryUpgrade = 5;
        s.SetWeaponUpgrade(ID_Weapon.Shotgun, 1); // bought: two events
        s.AddInstancedWeapon(ID_Weapon.Shotgun, ID_SlotWeapon.ThirdSlot);
        s.SetSpellUpgrade(ID_Spell.Mine, 0); s.SetCountSpells(ID_Spell.Mine, 3); s.AddSelectedSpell(ID_Spell.Mine);
        s.IndexSelectedLevel = 2; s.IndexSelectedSeason = 1;
        s.SetCountStarsForCurrentLevel(3); s.SetTutorialAsCompleted(7); s.SetAbstractStringState(true, "seen");
        s.Money = 150; // no change, no event
        // Traced: 3 currency setters, 4 building grades, 2 for the first weapon purchase, 1
        // placement, 3 spell calls and 2 selections make 15. Stars, tutorials and string states
        // have no handler here, and the repeated Money = 150 adds nothing.
        Assert.Equal(15, raised);

        Restart();
        s = UserSaves.instance;
        // The last entry is 3 because SetCountStarsForCurrentLevel used the level 2, season 1
        // selection made just before it.
        Assert.Equal(new[] { 150, 4, 2, 3, 2, 1, 5, 1, 0, 3, 2, 1, 3 }, new[] { s.Money, s.Spins, s.CountResurrection, s.HomeUpgrade, s.WallUpgrade,
            s.ShopUpgrade, s.FactoryUpgrade, s.GetWeaponUpgrade(ID_Weapon.Shotgun), s.GetSpellUpgrade(ID_Spell.Mine), s.GetCountSpells(ID_Spell.Mine),
            s.IndexSelectedLevel, s.IndexSelectedSeason, s.GetCountStarsForLevel(2, 1) });
        Assert.Equal(ID_Weapon.Shotgun, s.GetInstancedWeaponForSlot(ID_SlotWeapon.ThirdSlot));
        // TNT comes from the default save, and Mine is appended after it.
        Assert.Equal(new[] { ID_Spell.TNT, ID_Spell.Mine }, s.SelectedSpells);
        Assert.True(s.IsTutorialCompleted(7) && s.GetAbstractStringState("seen"));
    }

    [Fact]
    public void OpenNextLevelWrapsIntoTheNextSeasonOnlyFromTheNewestAndStarsOnlyRise()
    {
        UserSaves s = UserSaves.instance;
        // The selected season is 0 and is also the newest open one, so opening past level 14 moves
        // to level 0 of season 1.
        s.IndexLastOpenLevel = 14;
        s.IndexSelectedSeason = 0;
        s.OpenNextLevel();
        Assert.Equal((0, 1), (s.IndexLastOpenLevel, s.IndexLastOpenSeason));
        Assert.True(s.IsOpened(14, 0) && s.IsOpened(0, 1) && !s.IsOpened(1, 1));
        s.IndexLastOpenLevel = 14;
        // The newest open season is now 1 but season 0 is still selected, so the level index stays
        // at 14.
        s.OpenNextLevel(); // an older season is selected: nothing wraps
        Assert.Equal((14, 1), (s.IndexLastOpenLevel, s.IndexLastOpenSeason));
        s.IndexLastOpenLevel = 0;
        s.OpenNextLevel();
        Assert.Equal(1, s.IndexLastOpenLevel);

        // The second call offers fewer stars and is ignored. The lifetime total is 2 + 3 = 5.
        s.SetCountStarsForLevel(4, 0, 2);
        s.SetCountStarsForLevel(4, 0, 1);
        s.SetCountStarsForLevel(5, 2, 3);
        Assert.Equal(2, s.GetCountStarsForLevel(4, 0));
        Assert.Equal(5, s.savedData.GetCountRecervedStarsEver());
        Restart();
        Assert.Equal((1, 1, 5), (UserSaves.instance.IndexLastOpenLevel, UserSaves.instance.IndexLastOpenSeason, UserSaves.instance.savedData.GetCountRecervedStarsEver()));
        s = UserSaves.instance;
        s.IndexLastOpenSeason = s.IndexSelectedSeason = UserSave.maxIndexOfSeason;
        s.IndexLastOpenLevel = UserSave.maxIndexOfLevel;
        s.OpenNextLevel(); // the last level of the last season stays open
        Assert.Equal((14, 9), (s.IndexLastOpenLevel, s.IndexLastOpenSeason));
    }

    [Fact]
    public void CloneMeIsAFullIndependentCopy()
    {
        // Fills every list and counter with non-default values, so the JSON comparison covers each
        // array the clone must copy.
        UserSaves.instance.AddInstancedWeapon(ID_Weapon.Gun, ID_SlotWeapon.FirstSlot);
        UserSaves.instance.SetAbstractStringState(true, "seen");
        UserSaves.instance.SetTutorialAsCompleted(2);
        UserSaves.instance.MoneyEarnedByFactory = 40;
        UserSave save = UserSaves.instance.savedData;
        save.rewardDay = 3;
        save.manualZombieKillsAchiev = save.rewardCycleStartDay = 1;
        string json = JsonUtility.ToJson(save);
        UserSave clone = save.CloneMe();
        Assert.Equal(json, JsonUtility.ToJson(clone));
        // Changes each array of the clone in turn. If any array were shared, the original's JSON
        // would change too.
        clone.ReplaceInstancedWeapon(ID_Weapon.Gun, ID_SlotWeapon.FirstSlot, ID_SlotWeapon.FourthSlot);
        clone.seasonsResults[0].countStars[0] = 3;
        clone.SetWeaponUpgrade(ID_Weapon.Gun, 4);
        clone.SetCountSpells(ID_Spell.TNT, 9);
        clone.SetSpellUpgrade(ID_Spell.TNT, 2);
        clone.ReplaceSelectedSpell(0, ID_Spell.Wind);
        clone.completedTutorial[0] = 5;
        clone.abstractKeys[0] = "other";
        Assert.Equal(json, JsonUtility.ToJson(save));
    }

    [Fact]
    public void AnOlderSaveGetsItsWeaponsPaddedAndTheAdExperienceSeededOnlyWhenAbsent()
    {
        UserSave old = UserSaves.instance.defaultSavedData.CloneMe();
        // Only two weapon entries, like a save written before more weapons existed.
        old.weaponsUpgrade = new[] { 0, 3 };
        old.playerAdExperience = 2;
        // Clears every stored key so that only the old save is found at load.
        PlayerPrefs.DeleteAll();
        PlayerPrefs.SetString("savedData", JsonUtility.ToJson(old));
        Restart();
        // The six missing weapons are padded with -1 up to eight entries, and the two stored
        // values keep their places.
        Assert.Equal(new[] { 0, 3, -1, -1, -1, -1, -1, -1 }, UserSaves.instance.savedData.weaponsUpgrade);
        // The -9 fallback shows the key was written, and its value is 0 rather than the old save's
        // 2.
        Assert.Equal(0, PlayerPrefs.GetInt("playerAdExperience", -9)); // seeded from the default save
        PlayerPrefs.SetInt("playerAdExperience", 4);
        Restart();
        // A key that is already stored is left alone on the next load.
        Assert.Equal(4, PlayerPrefs.GetInt("playerAdExperience", -9));
        Assert.Equal(8, UserSaves.instance.savedData.weaponsUpgrade.Length);
    }

    // A bought pack of resurrections as the window sells it; the store approves.
    static void BuyResurrections(int count)
    {
        // The store must be initialized and given a frame before the button can buy.
        IAP_Manager.TryInitializePurchasing(ok => { });
        Host.Frame();
        IAPButton buy = null;
        // The window is made with one pack whose buy button is an IAPButton. The frame that
        // follows lets it wake before the click.
        Kit.Make<UIWindowBuyResurrection>(w =>
        {
            var slot = new GameObject("pack");
            slot.transform.SetParent(w.transform);
            buy = Kit.Make<IAPButton>(parent: slot.transform);
            w.selledItems = new[] { new ButtonBuyCountebleItems { buttonBuy = buy, count = count } };
        });
        Host.Frame();
        Kit.Click(buy);
    }

    [Fact]
    public void APurchasePushesTheSaveToTheCloudOnlyWhileSignedIn()
    {
        Host.ApproveStorePurchases(true);
        BuyResurrections(2);
        Assert.Equal(2, UserSaves.instance.CountResurrection);
        // Not signed in, so the purchase counts but nothing is uploaded.
        Assert.Empty(Host.CloudFiles);
        Host.SignIn(true);
        BuyResurrections(3);
        // Signed in, the upload under "UserSave" is the UTF-8 JSON of the whole save, which
        // includes both purchases, 2 + 3 = 5.
        Assert.Equal(UserSaves.instance.GetSavedDataAsJsonString(), Encoding.UTF8.GetString(Host.CloudFiles["UserSave"]));
        Assert.Contains("\"ResurrectionCount\":5", UserSaves.instance.GetSavedDataAsJsonString());
    }

    [Fact]
    public void CommanderRunsItsCommandsAtAwakeAndAtStartAndReportsAnUnknownOne()
    {
        string errors = "";
        Application.logMessageReceived += (text, stack, type) => { if (type == LogType.Error) errors += text; };
        // The command arrays are private and are set through reflection before the component
        // wakes.
        var cmd = Kit.Make<CMD_Commander>(c =>
        {
            FieldInfo Field(string name) => typeof(CMD_Commander).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic);
            Field("commandsOnAwake").SetValue(c, new[] { "money 500", "weapon shotgun 2", "spellcount mine 4" });
            Field("commandsOnStart").SetValue(c, new[] { "level 3 1", "wall 4", "tutorials", "fly 1" });
        });
        UserSaves s = UserSaves.instance;
        // Awake commands have run. The last open level is still 0, which shows the start commands
        // have not.
        Assert.Equal((500, 2, 4, 0), (s.Money, s.GetWeaponUpgrade(ID_Weapon.Shotgun), s.GetCountSpells(ID_Spell.Mine), s.IndexLastOpenLevel));
        Host.Frame();
        Assert.Equal((3, 1, 4), (s.IndexLastOpenLevel, s.IndexLastOpenSeason, s.WallUpgrade));
        Assert.True(s.GetAbstractStringState("AllTutorialsCompleted"));
        // Every error-level log text is concatenated, so an exact match proves that one error was
        // logged and only for "fly 1".
        Assert.Equal("Unknown command: fly 1", errors);
    }
}
