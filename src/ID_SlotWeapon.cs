/// <summary>
/// Weapon slots of the home, one per HomeWeaponSlot. The names are also localization ids.
/// </summary>
public enum ID_SlotWeapon
{
    FirstSlot,
    SecondSlot,
    ThirdSlot,
    FourthSlot
}
