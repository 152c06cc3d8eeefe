/*
 * Serializable pair recording which weapon sits in which firing slot; UserSave stores these in its
 * placed-weapon array.
 */
using System;

[Serializable]
public class InstaceWeapon
{
    public ID_Weapon weapon;
    public ID_SlotWeapon slot;

    public InstaceWeapon (ID_Weapon id_weapon, ID_SlotWeapon id_slot)
    {
        weapon = id_weapon;
        slot = id_slot;
    }
}
