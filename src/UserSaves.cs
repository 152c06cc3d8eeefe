/*
 * Keeps the player's progress in one UserSave and exposes it through properties and methods that
 * save after each change. The singleton builds itself on first access. The constructor parses the
 * shipped default JSON. LoadFromPlayerPrefs then takes either the stored JSON or a fresh parse of
 * that default, and runs CheckUpdateSaveKeys on the result. The simple setters go through Change,
 * which stores the value, saves and reports whether it differed, so their events fire only on real
 * changes. The methods that hand work to UserSave compare the value before and after instead. Load
 * swaps the whole record and raises the change events so listeners redraw.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Live owner of the player's save: wraps one UserSave, raises an event for each change and writes
/// the whole record to PlayerPrefs as JSON after every change. Created on first use; a new player
/// starts from the shipped default save (Resources/DefaultSave).
/// </summary>
public class UserSaves
{
    /// <summary>
    /// PlayerPrefs key under which the whole record is stored as one JSON string. With another key,
    /// HasKey finds nothing and every player starts from the default save.
    /// </summary>
    private const string keySavePrefs = "savedData";
    /// <summary>
    /// Path inside Resources, without an extension, as Resources.Load expects.
    /// </summary>
    private const string pathToDefaultSave = "DefaultSave";

    private static UserSaves s_Instance;
    /// <summary>
    /// The first access from anywhere creates and loads the save; each later access returns the
    /// same object.
    /// </summary>
    public static UserSaves instance
    {
        get
        {
            if (s_Instance == null)
            {
                // Assigned before loading, so CheckUpdateSaveKeys can reach the instance.
                s_Instance = new UserSaves();
                s_Instance.LoadFromPlayerPrefs();
            }
            return s_Instance;
        }
    }

    /// <summary>
    /// Replaced as a whole by Load, so no reference to it should be kept across a Load.
    /// </summary>
    public UserSave savedData { get; private set; }
    /// <summary>
    /// Parsed once in the constructor and never reassigned in this class.
    /// </summary>
    public UserSave defaultSavedData { get; private set; }

    /// <summary>
    /// The parameterless events tell listeners to read the value again; the Action&lt;int&gt; grade
    /// and selection events pass the new value.
    /// </summary>
    public event Action OnMoneyChanged;
    public event Action OnSpinsChanged;
    public event Action OnResurrectionChanged;
    public event Action<int> OnChangeHomeGrade;
    public event Action<int> OnChangeWallGrade;
    public event Action<int> OnChangeShopGrade;
    public event Action<int> OnChangeFactoryGrade;
    public event Action<int> OnChangeSelectedLevel;
    public event Action<int> OnChangeSelectedSeason;
    public event Action OnManualKilled;
    /// <summary>
    /// Carries only the spell id; listeners read the grade with GetSpellUpgrade.
    /// </summary>
    public event Action<ID_Spell> OnChangeSpellGrade;
    public event Action<ID_Weapon> OnChangeWeaponGrade;
    /// <summary>
    /// Raised in addition to OnChangeWeaponGrade when a weapon leaves the locked grade.
    /// </summary>
    public event Action OnBuyWeaponTutorial;
    /// <summary>
    /// Passes the spell id and its new count.
    /// </summary>
    public event Action<ID_Spell, int> OnChangeCountSpells;
    /// <summary>
    /// Passes the save's own selectedSpells array.
    /// </summary>
    public event Action<ID_Spell[]> OnChangeSelectedSpells;
    /// <summary>
    /// Raised when a weapon is placed in or removed from a slot; listeners query the slots
    /// themselves.
    /// </summary>
    public event Action OnInstanceWeapon;

    /// <summary>
    /// Kept after construction so LoadFromPlayerPrefs can parse a new, separate UserSave for a
    /// player with no stored save.
    /// </summary>
    private string defaultSaveJson;

    private UserSaves()
    {
        // If Resources/DefaultSave is absent, Resources.Load returns null and reading .text
        // throws. s_Instance is then never assigned, and the next access tries again.
        defaultSaveJson = Resources.Load<TextAsset>(pathToDefaultSave).text;
        defaultSavedData = JsonUtility.FromJson<UserSave>(defaultSaveJson);
    }

    private void LoadFromPlayerPrefs()
    {
        if (PlayerPrefs.HasKey(keySavePrefs))
        {
            // JsonUtility.FromJson overwrites only the fields present in the JSON; any others keep
            // the values UserSave gives them on construction.
            savedData = JsonUtility.FromJson<UserSave>(PlayerPrefs.GetString(keySavePrefs));
        }
        else
        {
            // A separate copy of the default, so defaultSavedData stays as shipped.
            savedData = JsonUtility.FromJson<UserSave>(defaultSaveJson);
        }
        // Runs after savedData is set, in either branch.
        new CheckUpdateSaveKeys().UpdateSaveKeys();
    }

    //==================
    // Persistence
    //-----------------
    public void Save()
    {
        // The whole record is rewritten on every change. PlayerPrefs.Save writes it to disk at
        // once rather than when the application quits.
        PlayerPrefs.SetString(keySavePrefs, GetSavedDataAsJsonString());
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Save stores exactly this string.
    /// </summary>
    public string GetSavedDataAsJsonString()
    {
        return JsonUtility.ToJson(savedData);
    }

    /// <summary>
    /// Replaces the live save (for example with one pulled from the cloud), saves it and raises
    /// every change event so the screens redraw from the new data.
    /// </summary>
    public void Load(UserSave data)
    {
        // The caller's object becomes the live record itself, not a copy.
        savedData = data;
        // Runs before Save, so the stored JSON is the record after the key check.
        new CheckUpdateSaveKeys().UpdateSaveKeys();
        Save();

        // Raised even when a value is the same as before the Load, so every screen redraws.
        OnMoneyChanged?.Invoke();
        OnSpinsChanged?.Invoke();
        OnResurrectionChanged?.Invoke();
        OnChangeHomeGrade?.Invoke(HomeUpgrade);
        OnChangeWallGrade?.Invoke(WallUpgrade);
        OnChangeShopGrade?.Invoke(ShopUpgrade);
        OnChangeFactoryGrade?.Invoke(FactoryUpgrade);
        OnChangeSelectedLevel?.Invoke(IndexSelectedLevel);
        OnChangeSelectedSeason?.Invoke(IndexSelectedSeason);
        // Casting i covers each spell only if the enum values run 0, 1, 2 and so on without gaps.
        // For example, three ID_Spell names give the ids 0, 1 and 2.
        for (int i = 0; i < CountSpellTypes; i++)
        {
            ID_Spell spell = (ID_Spell)i;
            OnChangeSpellGrade?.Invoke(spell);
            OnChangeCountSpells?.Invoke(spell, GetCountSpells(spell));
        }
        // The same contiguous-values rule holds for ID_Weapon.
        for (int i = 0; i < CountWeaponTypes; i++)
        {
            OnChangeWeaponGrade?.Invoke((ID_Weapon)i);
        }
        OnChangeSelectedSpells?.Invoke(SelectedSpells);
        OnInstanceWeapon?.Invoke();
    }

    //==================
    // Values of the save: a change is saved, then its event is raised
    //-----------------
    /// <summary>
    /// Writes value into the save's field and saves; false when the field already held it.
    /// </summary>
    bool Change<T>(ref T field, T value)
    {
        // EqualityComparer<T>.Default compares strings by content and value types by value, so
        // writing the stored value again neither saves nor raises an event.
        if (EqualityComparer<T>.Default.Equals(field, value))
        {
            return false;
        }
        // Writes through the ref, straight into savedData's own field.
        field = value;
        // The save comes before the caller raises its event, so any listener finds the change
        // already stored.
        Save();
        // True tells the setter to raise its event.
        return true;
    }

    public int Money
    {
        get { return savedData.MoneyCount; }
        // Example: Money is 100; setting it to 100 does nothing, while setting it to 80 saves and
        // raises OnMoneyChanged. This setter sets no lower bound.
        set { if (Change(ref savedData.MoneyCount, value)) OnMoneyChanged?.Invoke(); }
    }

    public int Spins
    {
        get { return savedData.Spins; }
        set { if (Change(ref savedData.Spins, value)) OnSpinsChanged?.Invoke(); }
    }

    public int CountResurrection
    {
        get { return savedData.ResurrectionCount; }
        set { if (Change(ref savedData.ResurrectionCount, value)) OnResurrectionChanged?.Invoke(); }
    }

    public int MoneyEarnedByFactory
    {
        get { return savedData.moneyEarnedByFactory; }
        // This value and the ones below that use Change without an if are saved but raise no
        // event, so code reading them has to poll.
        set { Change(ref savedData.moneyEarnedByFactory, value); }
    }

    public int HomeUpgrade
    {
        get { return savedData.homeUpgrade; }
        // The event passes the value just stored.
        set { if (Change(ref savedData.homeUpgrade, value)) OnChangeHomeGrade?.Invoke(value); }
    }

    public int WallUpgrade
    {
        get { return savedData.wallUpgrade; }
        set { if (Change(ref savedData.wallUpgrade, value)) OnChangeWallGrade?.Invoke(value); }
    }

    public int ShopUpgrade
    {
        get { return savedData.shopUpgrade; }
        set { if (Change(ref savedData.shopUpgrade, value)) OnChangeShopGrade?.Invoke(value); }
    }

    public int FactoryUpgrade
    {
        get { return savedData.factoryUpgrade; }
        set { if (Change(ref savedData.factoryUpgrade, value)) OnChangeFactoryGrade?.Invoke(value); }
    }

    public int CountBoxes
    {
        get { return savedData.countBoxes; }
        set { Change(ref savedData.countBoxes, value); }
    }

    public int CountBottels
    {
        get { return savedData.countBottels; }
        set { Change(ref savedData.countBottels, value); }
    }

    // Time points are FileTime ticks.
    public long TimePointStopFactoryWork
    {
        get { return savedData.timePointStopFactoryWork; }
        set { Change(ref savedData.timePointStopFactoryWork, value); }
    }

    public long TimePointGetOneSpin
    {
        get { return savedData.timePointGetOneSpin; }
        set { Change(ref savedData.timePointGetOneSpin, value); }
    }

    public long TimePointAnyPurchase
    {
        get { return savedData.timePointAnyPurchase; }
        set { Change(ref savedData.timePointAnyPurchase, value); }
    }

    public long TimePointPurchaseSTOCK_0
    {
        get { return savedData.timePointPurchaseSTOCK_0; }
        set { Change(ref savedData.timePointPurchaseSTOCK_0, value); }
    }

    public long TimePointPurchaseSTOCK_1
    {
        get { return savedData.timePointPurchaseSTOCK_1; }
        set { Change(ref savedData.timePointPurchaseSTOCK_1, value); }
    }

    public long TimePointPurchaseSTOCK_2
    {
        get { return savedData.timePointPurchaseSTOCK_2; }
        set { Change(ref savedData.timePointPurchaseSTOCK_2, value); }
    }

    public long TimePointPurchaseSTOCK_3
    {
        get { return savedData.timePointPurchaseSTOCK_3; }
        set { Change(ref savedData.timePointPurchaseSTOCK_3, value); }
    }

    public long TimePointPurchaseSTOCK_5
    {
        get { return savedData.timePointPurchaseSTOCK_5; }
        set { Change(ref savedData.timePointPurchaseSTOCK_5, value); }
    }

    public int RewardDay
    {
        get { return savedData.rewardDay; }
        set { Change(ref savedData.rewardDay, value); }
    }

    public int RewardCycleStartDay
    {
        get { return savedData.rewardCycleStartDay; }
        set { Change(ref savedData.rewardCycleStartDay, value); }
    }

    /// <summary>
    /// Read-only here; only AddManualKill changes it.
    /// </summary>
    public int ManualKills
    {
        get { return savedData.manualZombieKills; }
    }

    public void AddManualKill()
    {
        // Goes around Change because every kill is a change; each call saves and raises
        // OnManualKilled.
        savedData.manualZombieKills++;
        Save();
        OnManualKilled?.Invoke();
    }

    public string CurrentLanguage
    {
        get { return savedData.currentLanguage; }
        // Strings with equal content count as unchanged, so nothing is saved.
        set { Change(ref savedData.currentLanguage, value); }
    }

    //==================
    // Level map
    //-----------------
    public int IndexLastOpenLevel
    {
        get { return savedData.indexLastOpenLevel; }
        // The last-open indices raise no event; IsOpened reads them on each call.
        set { Change(ref savedData.indexLastOpenLevel, value); }
    }

    public int IndexLastOpenSeason
    {
        get { return savedData.indexLastOpenSeason; }
        set { Change(ref savedData.indexLastOpenSeason, value); }
    }

    public int IndexSelectedLevel
    {
        get { return savedData.indexSelectedLevel; }
        // Setting the selected level or season raises its event with the new index.
        set { if (Change(ref savedData.indexSelectedLevel, value)) OnChangeSelectedLevel?.Invoke(value); }
    }

    public int IndexSelectedSeason
    {
        get { return savedData.indexSelectedSeason; }
        set { if (Change(ref savedData.indexSelectedSeason, value)) OnChangeSelectedSeason?.Invoke(value); }
    }

    public void OpenNextLevel()
    {
        // UserSave decides what opens. This method always saves and raises no event, so listeners
        // on the map are not told.
        savedData.OpenNextLevel();
        Save();
    }

    /// <summary>
    /// Every season before the last open one is open in full; in the last open season the levels
    /// up to IndexLastOpenLevel are.
    /// </summary>
    public bool IsOpened(int level, int season)
    {
        // Example: with last open season 1 and level 4, (level 7, season 0) and (4, 1) are open,
        // while (5, 1) and (0, 2) are not.
        return season < IndexLastOpenSeason || (season == IndexLastOpenSeason && level <= IndexLastOpenLevel);
    }

    public bool IsSelected(int level, int season)
    {
        return level == IndexSelectedLevel && season == IndexSelectedSeason;
    }

    public int GetCountStarsForLevel(int level, int season)
    {
        return savedData.GetCountStarsForLevel(level, season);
    }

    public void SetCountStarsForLevel(int level, int season, byte countStars)
    {
        // The count is read before and again after the set. If UserSave keeps the old count,
        // nothing is saved.
        int previousCountStars = GetCountStarsForLevel(level, season);
        savedData.SetCountStarsForLevel(level, season, countStars);
        if (GetCountStarsForLevel(level, season) != previousCountStars)
        {
            // No event is raised for stars.
            Save();
        }
    }

    public void SetCountStarsForCurrentLevel(byte countStars)
    {
        // Targets the selected level and season, so those must point at the level just played.
        SetCountStarsForLevel(IndexSelectedLevel, IndexSelectedSeason, countStars);
    }

    //==================
    // Weapons
    //-----------------
    public int CountWeaponTypes
    {
        // Counts the names in ID_Weapon; Load walks the ids 0 to this count minus one.
        get { return Enum.GetValues(typeof(ID_Weapon)).Length; }
    }

    public int GetWeaponUpgrade(ID_Weapon id)
    {
        return savedData.GetWeaponUpgrade(id);
    }

    /// <summary>
    /// Going from -1 (locked) to an owned grade is a purchase and also raises OnBuyWeaponTutorial.
    /// </summary>
    public void SetWeaponUpgrade(ID_Weapon id, int upgrade)
    {
        // Same before-and-after check as for stars: the save and events happen only if UserSave
        // actually stored a different grade.
        int previousUpgrade = GetWeaponUpgrade(id);
        savedData.SetWeaponUpgrade(id, upgrade);
        int currentUpgrade = GetWeaponUpgrade(id);
        if (currentUpgrade != previousUpgrade)
        {
            Save();
            OnChangeWeaponGrade?.Invoke(id);
            // Example: going from -1 to 0 saves and raises both OnChangeWeaponGrade and
            // OnBuyWeaponTutorial. Going from 0 to 1 raises only OnChangeWeaponGrade.
            if (previousUpgrade == UserSave.minIndexWeaponUpgrade)
            {
                OnBuyWeaponTutorial?.Invoke();
            }
        }
    }

    public int CountInstancedWeapon
    {
        get { return savedData.CountInstancedWeapon; }
    }

    public void AddInstancedWeapon(ID_Weapon weapon, ID_SlotWeapon slot)
    {
        // Always saves and raises OnInstanceWeapon, whatever UserSave did.
        savedData.AddInstancedWeapon(weapon, slot);
        Save();
        OnInstanceWeapon?.Invoke();
    }

    public void RemoveInstancedWeapon(ID_Weapon weapon, ID_SlotWeapon slot)
    {
        // If the weapon was not in that slot the count stays the same, and nothing is saved or
        // raised.
        int previousCount = CountInstancedWeapon;
        savedData.RemoveInstancedWeapon(weapon, slot);
        if (CountInstancedWeapon != previousCount)
        {
            Save();
            OnInstanceWeapon?.Invoke();
        }
    }

    public bool IsSlotContainsInstancedWeapon(ID_SlotWeapon slot)
    {
        return savedData.IsSlotContainsInstancedWeapon(slot);
    }

    public ID_Weapon GetInstancedWeaponForSlot(ID_SlotWeapon slot)
    {
        return savedData.GetInstancedWeaponForSlot(slot);
    }

    //==================
    // Spells
    //-----------------
    public int CountSpellTypes
    {
        get { return Enum.GetValues(typeof(ID_Spell)).Length; }
    }

    public int GetSpellUpgrade(ID_Spell type)
    {
        return savedData.GetSpellUpgrade(type);
    }

    public void SetSpellUpgrade(ID_Spell type, int upgrade)
    {
        int previousUpgrade = GetSpellUpgrade(type);
        savedData.SetSpellUpgrade(type, upgrade);
        // The grade is read back, so a grade UserSave does not store leads to no save and no
        // event.
        if (GetSpellUpgrade(type) != previousUpgrade)
        {
            Save();
            OnChangeSpellGrade?.Invoke(type);
        }
    }

    public void UpgradeSpell(ID_Spell type)
    {
        // No upper bound is set here; whether grade + 1 is kept is up to UserSave.SetSpellUpgrade,
        // as checked by the comparison above.
        SetSpellUpgrade(type, GetSpellUpgrade(type) + 1);
    }

    public int GetCountSpells(ID_Spell type)
    {
        return savedData.GetCountSpells(type);
    }

    public void SetCountSpells(ID_Spell type, int count)
    {
        int previousCount = GetCountSpells(type);
        savedData.SetCountSpells(type, count);
        // Compares the requested count with the stored one. The event passes the requested count.
        if (count != previousCount)
        {
            Save();
            OnChangeCountSpells?.Invoke(type, count);
        }
    }

    public void AddCountSpell(ID_Spell type, int count)
    {
        // A negative count takes spells away: with 3 stored, AddCountSpell(type, -1) sets the
        // count to 2.
        SetCountSpells(type, GetCountSpells(type) + count);
    }

    public int CountSpellsSlots
    {
        get { return savedData.countSpellsSlots; }
    }

    public ID_Spell[] SelectedSpells
    {
        // The save's own array, not a copy.
        get { return savedData.selectedSpells; }
    }

    public int CountSelectedSpells
    {
        get { return savedData.CountSelectedSpells; }
    }

    public ID_Spell GetSelectedSpell(int index)
    {
        return savedData.GetSelectedSpell(index);
    }

    public bool IsSpellSelected(ID_Spell type)
    {
        // True if any entry of selectedSpells equals type.
        return savedData.selectedSpells.Contains(type);
    }

    public void AddSelectedSpell(ID_Spell type)
    {
        // Always saves and raises the event.
        savedData.AddSelectedSpell(type);
        Save();
        OnChangeSelectedSpells?.Invoke(SelectedSpells);
    }

    public void RemoveSelectedSpell(ID_Spell type)
    {
        int previousCount = CountSelectedSpells;
        // If the spell was not selected the count stays the same, and nothing is saved or raised.
        savedData.RemoveSelectedSpell(type);
        if (CountSelectedSpells != previousCount)
        {
            Save();
            OnChangeSelectedSpells?.Invoke(SelectedSpells);
        }
    }

    public void ReplaceSelectedSpell(int indexReplaced, ID_Spell id)
    {
        // Always saves and raises the event.
        savedData.ReplaceSelectedSpell(indexReplaced, id);
        Save();
        OnChangeSelectedSpells?.Invoke(SelectedSpells);
    }

    //==================
    // Tutorial steps (ids in completedTutorial)
    //-----------------
    public bool IsTutorialCompleted(int id)
    {
        // TryInit runs before completedTutorial is read. Both setters below reach this through
        // IsTutorialCompleted before they touch the array.
        savedData.TryInit();
        return savedData.completedTutorial.Contains(id);
    }

    public void SetTutorialAsCompleted(int id)
    {
        if (!IsTutorialCompleted(id))
        {
            // Concat builds a new array one entry longer; the check above keeps ids from
            // repeating.
            savedData.completedTutorial = savedData.completedTutorial.Concat(new int[] { id }).ToArray();
            Save();
        }
    }

    public void SetTutorialAsNotCompleted(int id)
    {
        if (IsTutorialCompleted(id))
        {
            // Builds a new array without any entry equal to id.
            savedData.completedTutorial = savedData.completedTutorial.Where(a => a != id).ToArray();
            Save();
        }
    }

    //==================
    // Abstract keys: a key present in abstractKeys means true
    //-----------------
    public bool GetAbstractStringState(string key)
    {
        // TryInit runs before abstractKeys is read, and both setter branches reach this first.
        savedData.TryInit();
        return savedData.abstractKeys.Contains(key);
    }

    public void SetAbstractStringState(bool state, string key)
    {
        // Example: setting true for a key already present returns here without saving.
        if (GetAbstractStringState(key) == state)
        {
            return;
        }

        if (state)
        {
            // Builds a new array with the key added at the end.
            savedData.abstractKeys = savedData.abstractKeys.Concat(new string[] { key }).ToArray();
        }
        else
        {
            // Removes every entry equal to key.
            savedData.abstractKeys = savedData.abstractKeys.Where(a => a != key).ToArray();
        }
        // Abstract keys raise no event.
        Save();
    }
}
