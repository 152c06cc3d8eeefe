using System;
using UnityEngine;

/// <summary>
/// Balance of one spell: its values per grade (upgrades[grade]); the current value follows the
/// spell's grade in the save.
/// </summary>
[Serializable]
public class SpellConfig
{
    public ID_Spell type;
    public Sprite sprite;
    public UpgradeData[] upgrades;

    // A locked spell (-1) has the values of grade 0.
    public float currentPowerMod { get { return upgrades[Mathf.Max(UserSaves.instance.GetSpellUpgrade(type), 0)].powerMod; } }
}
