using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One battle slot of the shop. A spell dragged onto it goes into it; a click takes its spell out
/// of the battle selection.
/// </summary>
public class SpellSlot : MonoBehaviour
{
    public Button button;
    public Image imageIcon;
    public GameObject lockObject;

    /// <summary>
    /// Position among SpellSlots.slots, set by SpellSlots.
    /// </summary>
    [HideInInspector]
    public int index;

    bool isLocked { get { return index >= UserSaves.instance.CountSpellsSlots; } }
    bool isFilled { get { return index < UserSaves.instance.CountSelectedSpells; } }

    void Awake()
    {
        button.onClick.AddListener(OnClick);
    }

    public void Fill(Sprite icon, bool locked)
    {
        imageIcon.sprite = icon;
        imageIcon.enabled = icon != null;
        lockObject.SetActive(locked);
    }

    void OnClick()
    {
        if (!isLocked && isFilled)
        {
            UserSaves.instance.RemoveSelectedSpell(UserSaves.instance.GetSelectedSpell(index));
        }
    }

    /// <summary>
    /// idSpell is an ID_Spell value. A spell already in another slot swaps places with this slot's
    /// spell; into an empty slot it is added, so it lands in the first free slot.
    /// </summary>
    public void OnDropSpellIntoSlot(int idSpell)
    {
        if (isLocked)
        {
            return;
        }

        UserSaves saves = UserSaves.instance;
        ID_Spell spell = (ID_Spell)idSpell;
        int indexSelected = System.Array.IndexOf(saves.SelectedSpells, spell);

        if (isFilled)
        {
            if (indexSelected == index)
            {
                return;
            }

            ID_Spell replaced = saves.GetSelectedSpell(index);
            saves.ReplaceSelectedSpell(index, spell);
            if (indexSelected >= 0)
            {
                saves.ReplaceSelectedSpell(indexSelected, replaced);
            }
        }
        else if (indexSelected < 0)
        {
            saves.AddSelectedSpell(spell);
        }
    }
}
