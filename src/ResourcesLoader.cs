/*
 * Keeps a static instance that hands out prefabs by key for zombies, UI windows, home upgrades,
 * walls, destroyed walls and weapons. Awake turns each inspector-filled array into a dictionary.
 * Each Load method checks its dictionary, then returns the entry's GetObject result; for an
 * unknown key it logs an error and returns null. The Clear methods call ClearLoadedObject on
 * entries: the zombie one on the keys it is given, the others on their whole array.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
/// <summary>
/// An order of -100 runs this Awake before scripts at default order 0, so the instance and its
/// dictionaries exist before their Awake or Start code asks for prefabs.
/// </summary>
[DefaultExecutionOrder(-100)]
public class ResourcesLoader : MonoBehaviour {
    public static ResourcesLoader instance;

    public ZombieLoadData[] prefabs;
    public UILoadData[] ui;
    public UpgradedObject[] upgradesOfHome;
    public UpgradedObject[] normalWalls;
    public UpgradedObject[] destoyedWalls;
    public WeaponLoadData[] weapons;

    /// <summary>
    /// These tables exist only after Awake; any Load or Clear call before that hits a null
    /// dictionary.
    /// </summary>
    Dictionary<ID_Zombie, ZombieLoadData> dictZombies;
    Dictionary<ID_Window, UILoadData> dictUI;
    Dictionary<int, UpgradedObject> dictUpgradesOfHome;
    Dictionary<int, UpgradedObject> dictUpgradesOfWall;
    Dictionary<int, UpgradedObject> dictUpgradesOfDestoyedWall;
    Dictionary<ID_Weapon, WeaponLoadData> dictWeapons;

    private void Awake()
    {
        instance = this;
        // ToDictionary throws ArgumentException if two entries share a key, so each array must
        // hold distinct keys; a null array also makes Awake throw.
        dictZombies = prefabs.ToDictionary(a => a.type);
        dictUI = ui.ToDictionary(a => a.type);
        dictUpgradesOfHome = upgradesOfHome.ToDictionary(a => a.upgrade);
        dictUpgradesOfWall = normalWalls.ToDictionary(a => a.upgrade);
        dictUpgradesOfDestoyedWall = destoyedWalls.ToDictionary(a => a.upgrade);
        dictWeapons = weapons.ToDictionary(a => a.type);
    }

    /// <summary>
    /// The key is checked first, so an unknown zombie type gives null and a log entry instead of a
    /// KeyNotFoundException.
    /// </summary>
    public GameObject LoadZombiePrefabByType(ID_Zombie key)
    {
        if (dictZombies.ContainsKey(key))
            return dictZombies[key].GetObject();

        Debug.LogError("you try get access to not exist type of zombie : " + key);
        return null;
    }
    /// <summary>
    /// Unlike the Load methods, this indexes the dictionary directly, so a key that is not listed
    /// throws KeyNotFoundException and stops clearing the remaining keys.
    /// </summary>
    public void ClearLoadedZombie(List<ID_Zombie> keys)
    {
        foreach (var item in keys)
        {
            dictZombies[item].ClearLoadedObject();
        }
    }

    public GameObject LoadUIPrefabByType(ID_Window key)
    {
        if (dictUI.ContainsKey(key))
            return dictUI[key].GetObject();

        Debug.LogError("you try get access to not exist type of ui : " + key);
        return null;
    }
    public GameObject LoadHomeUpgradePrefabByID(ID_HomeGrade id)
    {
        // The enum is cast to int because home upgrades are keyed by their integer upgrade field;
        // for example, an ID_HomeGrade whose value is 2 looks up the entry whose upgrade is 2.
        var key = (int)id;
        if (dictUpgradesOfHome.ContainsKey(key))
            return dictUpgradesOfHome[key].GetObject();

        Debug.LogError("you try get access to not exist type of ui : " + id);
        return null;
    }
    /// <summary>
    /// This walks the array rather than the dictionary; both hold the same entries, because Awake
    /// would have thrown on duplicate keys.
    /// </summary>
    public void ClearHomeGradesLoaded()
    {
        for (int i = 0; i < upgradesOfHome.Length; i++)
        {
            upgradesOfHome[i].ClearLoadedObject();
        }
    }

    /// <summary>
    /// Walls are keyed by the int upgrade field, so the caller passes the upgrade number.
    /// </summary>
    public GameObject LoadWallPrefabByNumber(int key)
    {
        if (dictUpgradesOfWall.ContainsKey(key))
            return dictUpgradesOfWall[key].GetObject();

        Debug.LogError("you try get access to not exist type of ui : " + key);
        return null;
    }
    public void ClearWallGradeLoaded()
    {
        for (int i = 0; i < normalWalls.Length; i++)
        {
            normalWalls[i].ClearLoadedObject();
        }
    }

    public GameObject LoadDestoyedWallPrefabByNumber(int key)
    {
        if (dictUpgradesOfDestoyedWall.ContainsKey(key))
            return dictUpgradesOfDestoyedWall[key].GetObject();

        Debug.LogError("you try get access to not exist type of ui : " + key);
        return null;
    }
    public void ClearDestoyedWallGradeLoaded()
    {
        for (int i = 0; i < destoyedWalls.Length; i++)
        {
            destoyedWalls[i].ClearLoadedObject();
        }
    }

    public GameObject LoadWeaponByType(ID_Weapon key)
    {
        if (dictWeapons.ContainsKey(key))
            return dictWeapons[key].GetObject();

        Debug.LogError("you try get access to not exist type of ui : " + key);
        return null;
    }
    public void ClearWeaponLoaded()
    {
        for (int i = 0; i < weapons.Length; i++)
        {
            weapons[i].ClearLoadedObject();
        }
    }
}
