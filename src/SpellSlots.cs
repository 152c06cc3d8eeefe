using UnityEngine;

/// <summary>
/// The shop's battle slots: slot i shows the i-th selected spell; slots from CountSpellsSlots on
/// are locked.
/// </summary>
public class SpellSlots : MonoBehaviour
{
    public ConfigWeaponsList configBalance;
    public SpellSlot[] slots;

    void Awake()
    {
        for (int i = 0; i < slots.Length; i++)
        {
            slots[i].index = i;
        }
        UserSaves.instance.OnChangeSelectedSpells += OnChangeSelectedSpells;
    }

    void Start()
    {
        UpdateSlots();
    }

    void OnDestroy()
    {
        UserSaves.instance.OnChangeSelectedSpells -= OnChangeSelectedSpells;
    }

    void OnChangeSelectedSpells(ID_Spell[] selectedSpells)
    {
        UpdateSlots();
    }

    void UpdateSlots()
    {
        UserSaves saves = UserSaves.instance;
        for (int i = 0; i < slots.Length; i++)
        {
            Sprite icon = null;
            if (i < saves.CountSelectedSpells)
            {
                icon = configBalance.DictSpells[saves.GetSelectedSpell(i)].sprite;
            }
            slots[i].Fill(icon, i >= saves.CountSpellsSlots);
        }
    }

    /// <summary>
    /// Takes the spell into battle: into the first free slot, or, with every open slot taken, in
    /// place of the last one. A spell already selected stays where it is.
    /// </summary>
    public void ReceivedDropButtonSpell(ID_Spell spell)
    {
        UserSaves saves = UserSaves.instance;
        if (saves.IsSpellSelected(spell))
        {
            return;
        }

        if (saves.CountSelectedSpells < saves.CountSpellsSlots)
        {
            saves.AddSelectedSpell(spell);
        }
        else if (saves.CountSpellsSlots > 0)
        {
            saves.ReplaceSelectedSpell(saves.CountSpellsSlots - 1, spell);
        }
    }
}
