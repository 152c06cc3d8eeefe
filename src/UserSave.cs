/*
 * Holds one player's saved progress as serializable public fields: currency, building upgrades,
 * weapon and spell upgrade levels, placed weapons, selected spells, map position and star results.
 * Placed weapons and selected spells live in public arrays for serialization, with private lists
 * that TryInit builds lazily. Every editing method calls TryInit, changes the list and then
 * rewrites the array, so readers can use the arrays directly. CloneMe and the copy constructor
 * give a copy whose arrays are separate from the source. Upgrade setters clamp into the declared
 * ranges, and the star setter never lowers a stored count.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

[System.Serializable]
public class UserSave
{
    [Header("Achievments")]
    public int manualZombieKillsAchiev = 0;
    public int manualZombieKills = 0;

    [Range(1, 7)]
    public int rewardDay = 0;
    public int rewardCycleStartDay = 0;

    [Header("Consumable")]
    public int ResurrectionCount = 0;
    public int MoneyCount = 0;
	public int moneyEarnedByFactory = 0;
	public int Spins = 0;

    [Header("Upgrades")]
    [Tooltip("Текущее улучшение для дома: 0-N = Номер текущего улучшения")]
    [Range(0, maxIndexHomeUpgrade)]
    public int homeUpgrade = 0;
    public const int maxIndexHomeUpgrade = 18;
    //--------------------
    [Tooltip("Текущее улучшение для забора: 0-N = Номер текущего улучшения")]
    [Range(-1, maxIndexWallUpgrade)]
    public int wallUpgrade = 0;
    public const int maxIndexWallUpgrade = 7;
    //--------------------
    [Tooltip("Текущее улучшение для магазина: 0-N = Номер текущего улучшения")]
    [Range(0, maxIndexShopUpgrade)]
    public int shopUpgrade = 0;
    public const int maxIndexShopUpgrade = 18;
    //--------------------
    [Range(0, maxIndexFactoryUpgrade)]
    public int factoryUpgrade = 0;
    public const int maxIndexFactoryUpgrade = 5;
    //--------------------
    [Range(1, 4)]
    public int countBoxes = 0;
    //--------------------
    [Range(0, MaxCountBottels)]
    public int countBottels = 0;
    //--------------------
    public long timePointStopFactoryWork = 0;
    public long timePointGetOneSpin = 0;
    //--

    public long timePointPurchaseSTOCK_0 = 0;
    //--
    public long timePointPurchaseSTOCK_1 = 0;
    //--
    public long timePointPurchaseSTOCK_2 = 0;
    //--
    public long timePointPurchaseSTOCK_3 = 0;
    //--
    public long timePointPurchaseSTOCK_5 = 0;
    public long timePointAnyPurchase = 0;
    //==================
    public const int MaxCountBottels = 56;

    /// <summary>
    /// Indexed by casting ID_Weapon to int, so the array needs an entry for every weapon id passed
    /// to the accessors.
    /// </summary>
    [Tooltip("Текущие улучшения для оружия: -1 = Оружие заблокировано, 0-N = Номер текущего улучшения оружия")]
    [Range(minIndexWeaponUpgrade, maxIndexWeaponUpgrade)]
    public int[] weaponsUpgrade;
    public const int maxIndexWeaponUpgrade = 5;
    public const int minIndexWeaponUpgrade = -1;

    [Tooltip("Оружие установленное в огневые позиции")]
    public InstaceWeapon[] instancedWeapons;
    /// <summary>
    /// Unity does not serialize private fields without SerializeField, so after loading this is
    /// null until TryInit rebuilds it from the array.
    /// </summary>
    private List<InstaceWeapon> listInstancedWeapons;
    
    [Tooltip("Текущие улучшения для скилов: -1 = Скилл заблокирован, 0-N = Номер текущего улучшения")]
    [Range(minIndexSpellUpgrade, maxIndexSpellUpgrade)]
    public int[] spellsUpgrade;
    public const int maxIndexSpellUpgrade = 5;
    public const int minIndexSpellUpgrade = -1;

    [Tooltip("Количество доступных слотов для набора скилов в бой")]
    [Range(0, maxCountSpellSlots)]
    public int countSpellsSlots;
    public const int maxCountSpellSlots = 6;
    /// <summary>
    /// Indexed by casting ID_Spell to int; by default it holds five entries.
    /// </summary>
    public int[] spellsCount = new int[5];
    public ID_Spell[] selectedSpells;
    /// <summary>
    /// Null after loading or copying; TryInit builds it from selectedSpells.
    /// </summary>
    private List<ID_Spell> listSelectedSpells;

    [Header("Level map")]
    [Tooltip("Номер последнего открытого уровня в текущем сезоне, нумеруется от 0 до 11 включительно")]
    [Range(0, maxIndexOfLevel)]
    public int indexLastOpenLevel = 0;

    [Tooltip("Номер последнего открытого сезона, нумеруется от 0 до 2 включительно")]
    [Range(0, maxIndexOfSeason)]
    public int indexLastOpenSeason = 0;

    [Tooltip("Номер выделенного уровня, нумеруется от 0 до 14 включительно, значение меняется при выборе уровня на карте уровней")]
    [Range(0, maxIndexOfLevel)]
    public int indexSelectedLevel = 0;

    [Tooltip("Номер выделенного сезона, нумеруется от 0 до 2 включительно, значение меняется при выборе сезона на карте уровней")]
    [Range(0, maxIndexOfSeason)]
    public int indexSelectedSeason = 0;

    /// <summary>
    /// The outer index is the season and the inner countStars index is the level, as
    /// GetCountStarsForLevel reads them.
    /// </summary>
    [Tooltip("Результаты прохождения сезонов, размер массива должен соответствавать количеству сезонов")]
    public SeasonResultsData[] seasonsResults;

    /// <summary>
    /// Levels run from 0 to maxIndexOfLevel, which gives 15 levels.
    /// </summary>
    public const int countLevels = 15;
    public const int maxIndexOfSeason = 9;	// Max Season index value
    public const int maxIndexOfLevel = 14;  // Max Level index value
    //==================
    [HideInInspector]
    public bool isRecervedFirstMoney = false;

    //==================
    public string currentLanguage = "Russian";

    /// <summary>
    /// TryInit replaces a null value with an empty array.
    /// </summary>
    public int[] completedTutorial;

    //==================
    public string[] abstractKeys;	// Обобществлённые ключи для абстрактного хранения любой переменной.


    //==================
    public int playerAdExperience = -1;


    //==================
    // Методы обработки данных
    //-----------------
    public UserSave(UserSave other)
    {
        // Copies every scalar and allocates a new array for each array field, so later edits to
        // either object do not reach the other. The private lists are not copied and stay null;
        // TryInit rebuilds them from the copied arrays on the first edit. The spellsCount field
        // initializer runs first but is replaced below.
        this.currentLanguage = other.currentLanguage;

        this.playerAdExperience = other.playerAdExperience;

        this.timePointGetOneSpin = other.timePointGetOneSpin;

        timePointStopFactoryWork = other.timePointStopFactoryWork;
        this.timePointPurchaseSTOCK_0 = other.timePointPurchaseSTOCK_0;
        this.timePointPurchaseSTOCK_1 = other.timePointPurchaseSTOCK_1;
        this.timePointPurchaseSTOCK_2 = other.timePointPurchaseSTOCK_2;
        this.timePointPurchaseSTOCK_3 = other.timePointPurchaseSTOCK_3;
        this.timePointPurchaseSTOCK_5 = other.timePointPurchaseSTOCK_5;
        this.timePointAnyPurchase = other.timePointAnyPurchase;

        isRecervedFirstMoney = other.isRecervedFirstMoney;

        manualZombieKillsAchiev = other.manualZombieKillsAchiev;
        rewardDay = other.rewardDay;
        rewardCycleStartDay = other.rewardCycleStartDay;
        moneyEarnedByFactory = other.moneyEarnedByFactory;

        homeUpgrade = other.homeUpgrade;
        wallUpgrade = other.wallUpgrade;
        shopUpgrade = other.shopUpgrade;
        factoryUpgrade = other.factoryUpgrade;
        countBoxes = other.countBoxes;
        countBottels = other.countBottels;

        ResurrectionCount = other.ResurrectionCount;
        MoneyCount = other.MoneyCount ;
        manualZombieKills = other.manualZombieKills; // Количество ручных убийств зомби с тапа
        Spins = other.Spins;

        countSpellsSlots = other.countSpellsSlots;

        //-

        indexLastOpenLevel = other.indexLastOpenLevel;
        indexLastOpenSeason = other.indexLastOpenSeason;
        indexSelectedLevel = other.indexSelectedLevel;
        indexSelectedSeason = other.indexSelectedSeason;

        this.seasonsResults = new SeasonResultsData[other.seasonsResults.Length];
        for (int i = 0; i < this.seasonsResults.Length; i++)
        {
            // Each season's star array is allocated at the source's length before the values are
            // copied in.
            this.seasonsResults[i].countStars = new int[other.seasonsResults[i].countStars.Length];
            System.Array.Copy(other.seasonsResults[i].countStars, this.seasonsResults[i].countStars, this.seasonsResults[i].countStars.Length);
        }

        //-

        this.spellsUpgrade = new int[other.spellsUpgrade.Length];
        System.Array.Copy(other.spellsUpgrade, this.spellsUpgrade, other.spellsUpgrade.Length);

        this.spellsCount = new int[other.spellsCount.Length];
        System.Array.Copy(other.spellsCount, this.spellsCount, other.spellsCount.Length);

        this.weaponsUpgrade = new int[other.weaponsUpgrade.Length];
        System.Array.Copy(other.weaponsUpgrade, this.weaponsUpgrade, other.weaponsUpgrade.Length);

        this.selectedSpells = new ID_Spell[other.selectedSpells.Length];
        System.Array.Copy(other.selectedSpells, this.selectedSpells, other.selectedSpells.Length);

		this.completedTutorial = new int[other.completedTutorial.Length];
		System.Array.Copy(other.completedTutorial, this.completedTutorial, other.completedTutorial.Length);

        this.abstractKeys = new string[other.abstractKeys.Length];
        System.Array.Copy(other.abstractKeys, this.abstractKeys, other.abstractKeys.Length);

        // InstaceWeapon is a class, so each placed weapon is copied too.
        this.instancedWeapons = new InstaceWeapon[other.instancedWeapons.Length];
        for (int i = 0; i < this.instancedWeapons.Length; i++)
        {
            this.instancedWeapons[i] = new InstaceWeapon(other.instancedWeapons[i].weapon, other.instancedWeapons[i].slot);
        }
	}
    public UserSave CloneMe()
    {
        // MemberwiseClone alone would share every array with this object; passing it through the
        // copy constructor gives the result its own arrays.
        UserSave tempClone = this.MemberwiseClone() as UserSave;
        return new UserSave(tempClone);
    }
    //==================
    public void TryInit()
    {
        // Lists are built from the arrays only while null. After the first call the list is the
        // working copy and the array mirrors it, so direct writes to the public arrays are
        // overwritten by the next list-based edit.
        if (listSelectedSpells == null)
        {
            listSelectedSpells = selectedSpells.ToList();
        }

        if (listInstancedWeapons == null)
        {
            if (instancedWeapons == null)
            {
                // A missing weapon array becomes empty, so CountInstancedWeapon and the other
                // readers see 0 entries.
                instancedWeapons = new InstaceWeapon[0];
                listInstancedWeapons = new List<InstaceWeapon>();
            }
            else
            {
                listInstancedWeapons = instancedWeapons.ToList();
            }
        }

		if (completedTutorial == null)
		{
			completedTutorial = new int[0];
		}

        if (abstractKeys == null)
        {
            abstractKeys = new string[0]; // Обобществлённые ключи для абстрактного хранения любой переменной.
        }
    }
    //==================
    // Методы расширенной обработки данных
    //-----------------
    public int GetWeaponUpgrade(ID_Weapon id)
    {
        // There is no range check; an id beyond the array length throws IndexOutOfRangeException.
        return weaponsUpgrade[(int)id];
    }
    //-
    public void SetWeaponUpgrade(ID_Weapon id, int upgrade)
    {
        // Example: 9 is stored as 5 and -3 as -1.
        weaponsUpgrade[(int)id] = Mathf.Clamp(upgrade, minIndexWeaponUpgrade, maxIndexWeaponUpgrade);
    }
    //-----------------
    public void AddInstancedWeapon(ID_Weapon weapon, ID_SlotWeapon slot)
    {
        TryInit();
        // No duplicate check; adding the same weapon and slot twice gives two entries.
        listInstancedWeapons.Add(new InstaceWeapon(weapon, slot));
        instancedWeapons = listInstancedWeapons.ToArray();
    }
    //-----------------
    public void RemoveInstancedWeapon(ID_Weapon weapon, ID_SlotWeapon slot)
    {
        TryInit();
        // Removes every entry that matches both weapon and slot. An entry with the same slot but a
        // different weapon stays.
        listInstancedWeapons = listInstancedWeapons.Where(a => a.slot != slot || a.weapon != weapon).ToList();
        instancedWeapons = listInstancedWeapons.ToArray();
    }
    //-----------------
    public void ReplaceInstancedWeapon(ID_Weapon weapon, ID_SlotWeapon oldSlot, ID_SlotWeapon newSlot)
    {
        TryInit();
        // Only the first matching entry moves.
        for (int i = 0; i < listInstancedWeapons.Count; i++)
        {
            if (listInstancedWeapons[i].slot == oldSlot && listInstancedWeapons[i].weapon == weapon)
            {
                // The entry is changed in place. If nothing matches, nothing moves, but the array
                // is still rebuilt.
                listInstancedWeapons[i].slot = newSlot;
                break;
            }
        }
        instancedWeapons = listInstancedWeapons.ToArray();
    }
    //-----------------
    public InstaceWeapon GetInstancedWeapon(int index)
    {
        return instancedWeapons[index];
    }
    //-----------------
    public int CountInstancedWeapon
    {
        get
        {
            // Reads the array, which each edit method keeps in step with the list.
            return instancedWeapons.Length;
        }
    }
    //-----------------
    public bool IsSlotContainsInstancedWeapon(ID_SlotWeapon slot)
    {
        return instancedWeapons.Any(a => a.slot == slot);
    }
    //-
    public ID_Weapon GetInstancedWeaponForSlot(ID_SlotWeapon slot)
    {
        // First throws InvalidOperationException when no entry has this slot, so check
        // IsSlotContainsInstancedWeapon first; if several entries share the slot, the earliest
        // wins.
        return instancedWeapons.First(a => a.slot == slot).weapon;
    }
    //-----------------
    public int GetSpellUpgrade(ID_Spell type)
    {
        return spellsUpgrade[(int)type];
    }
    //-
    public void SetSpellUpgrade(ID_Spell type, int upgrade)
    {
        // Clamped the same way as weapons, to the range -1 to 5.
        spellsUpgrade[(int)type] = Mathf.Clamp(upgrade, minIndexSpellUpgrade, maxIndexSpellUpgrade);
    }
    //-----------------
    public void SetCountSpells(ID_Spell type, int count)
    {
        // Stored without any clamp or range check.
        spellsCount[(int)type] = count;
    }
    //-
    public int GetCountSpells(ID_Spell type)
    {
        return spellsCount[(int)type];
    }
    //-----------------
    public void AddSelectedSpell(ID_Spell type)
    {
        TryInit();
        // No duplicate check and no limit from countSpellsSlots here.
        listSelectedSpells.Add(type);
        this.selectedSpells = listSelectedSpells.ToArray();
    }
    //-----------------
    public void RemoveSelectedSpell(ID_Spell type)
    {
        TryInit();
        // List.Remove drops only the first matching entry; a spell that isn't selected leaves the
        // list unchanged.
        listSelectedSpells.Remove(type);
        selectedSpells = listSelectedSpells.ToArray();
    }
    //-
    public void ReplaceSelectedSpell(int indexReplaced, ID_Spell id)
    {
        TryInit();
        // An index outside 0 to Count-1 throws ArgumentOutOfRangeException.
        listSelectedSpells[indexReplaced] = id;
        selectedSpells = listSelectedSpells.ToArray();
    }
    //-----------------
    public ID_Spell GetSelectedSpell(int index)
    {
        return selectedSpells[index];
    }
    //-----------------
    public int CountSelectedSpells
    {
        get
        {
            return this.selectedSpells.Length;
        }
    }

    /// <summary>
    /// After the last level (14) the level index wraps to 0 and the season advances, but only when
    /// the player is on the newest season; otherwise, and at the last season (9), the last level
    /// stays open. Example: level 14 of season 2 while season 2 is selected gives level 0, season 3.
    /// </summary>
    public void OpenNextLevel()
    {
        if (this.indexLastOpenLevel == maxIndexOfLevel && this.indexLastOpenSeason < maxIndexOfSeason)
        {
            if (this.indexSelectedSeason == this.indexLastOpenSeason)
            {
                this.indexLastOpenLevel = 0;
                this.indexLastOpenSeason = Mathf.Clamp(this.indexLastOpenSeason + 1, 0, maxIndexOfSeason);
            }
        }
        else
        {
            // Ordinary case: level 5 becomes 6. This branch runs whenever the last open level is
            // below 14, whatever season is selected.
            this.indexLastOpenLevel = Mathf.Clamp(this.indexLastOpenLevel + 1, 0, maxIndexOfLevel);
        }
    }

    public int GetCountStarsForLevel(int level, int season)
    {
        // There is no range check on either index.
        return this.seasonsResults[season].countStars[level];
    }

    public int GetCountRecervedStarsEver()
    {
        // Only positive counts are summed, so negative entries add nothing: stars of 3, -1 and 2
        // give 5.
        int result = 0;
        for (int j = 0; j < this.seasonsResults.Length; j++)
        {
            for (int i = 0; i < this.seasonsResults[j].countStars.Length; i++)
            {
                if (this.seasonsResults[j].countStars[i] > 0)
                {
                    result += this.seasonsResults[j].countStars[i];
                }
            }
        }
        return result;
    }

    public void SetCountStarsForLevel(int level, int season, byte countStars)
    {
        // Do not allow update if current value of stars is greater the input value
        if (countStars > this.seasonsResults[season].countStars[level])
        {
            // Example: a stored 2 becomes 3 for an input of 3, but stays 2 for an input of 2 or 1.
            this.seasonsResults[season].countStars[level] = countStars;
        }
    }
}
