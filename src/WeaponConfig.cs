using System;
using UnityEngine;

/// <summary>
/// Balance of one weapon: the price of placing it in a slot and its values per grade
/// (upgrades[grade]); the current values follow the weapon's grade in the save.
/// </summary>
[Serializable]
public class WeaponConfig
{
    public ID_Weapon type;
    public Sprite sprite;
    public PriceByMoney price;
    public UpgradeData[] upgrades;

    public float currentPowerMod { get { return upgradeOfCurrentGrade.powerMod; } }
    public float currentDistance { get { return upgradeOfCurrentGrade.distance; } }

    // A locked weapon (-1) has the values of grade 0.
    UpgradeData upgradeOfCurrentGrade { get { return upgrades[Mathf.Max(UserSaves.instance.GetWeaponUpgrade(type), 0)]; } }
}
