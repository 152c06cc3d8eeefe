/*
 * Shop upgrade entry whose grade is read from and written to the save's weapon grade for id.
 */
using System;

[Serializable]
public class WeaponUpgrades : ShopItemUpgrades
{
    public override int indexCurrentUpgrade { get { return UserSaves.instance.GetWeaponUpgrade((ID_Weapon)id); } }

    protected override void SetUpgradeInSave(int upgrade)
    {
        UserSaves.instance.SetWeaponUpgrade((ID_Weapon)id, upgrade);
    }
}
