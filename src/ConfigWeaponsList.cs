/*
 * Holds the weapon and spell configs as arrays and, on the first read of each property, builds a
 * dictionary keyed by each config's type; later reads return that same dictionary.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Shared balance asset of the weapons and spells, looked up by id.
/// </summary>
public class ConfigWeaponsList : ScriptableObject
{
    public WeaponConfig[] weapons;
    public SpellConfig[] spells;

    Dictionary<ID_Weapon, WeaponConfig> dictWeapons;
    Dictionary<ID_Spell, SpellConfig> dictSpells;

    public Dictionary<ID_Weapon, WeaponConfig> DictWeapons
    {
        get
        {
            if (dictWeapons == null)
            {
                // ToDictionary throws on two configs with the same type, so each type must appear
                // once.
                dictWeapons = weapons.ToDictionary(a => a.type);
            }
            return dictWeapons;
        }
    }

    public Dictionary<ID_Spell, SpellConfig> DictSpells
    {
        get
        {
            if (dictSpells == null)
            {
                dictSpells = spells.ToDictionary(a => a.type);
            }
            return dictSpells;
        }
    }
}
