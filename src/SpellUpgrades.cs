using System;

[Serializable]
public class SpellUpgrades : ShopItemUpgrades
{
    public PriceByMoney priceForAdd;

    /// <summary>
    /// The serialized int id read as a spell (the tutorial compares it with ID_Spell).
    /// </summary>
    public new ID_Spell id { get { return (ID_Spell)base.id; } }

    public ID_Spell type { get { return (ID_Spell)base.id; } }

    public int countSpells { get { return UserSaves.instance.GetCountSpells(type); } }

    public override int indexCurrentUpgrade { get { return UserSaves.instance.GetSpellUpgrade(type); } }

    protected override void SetUpgradeInSave(int upgrade)
    {
        UserSaves.instance.SetSpellUpgrade(type, upgrade);
    }
}
