using System;

/// <summary>
/// One grade of a weapon or spell: the balance values of the grade, its price and how the shop
/// draws it.
/// </summary>
[Serializable]
public class UpgradeData
{
    public PriceByMoney price;
    public float powerMod;
    public float distance;

    public float fillAmountDamageBar;
    public float fillAmountRadiusBar;
    public float previousFillAmountDamageBar;
    public float previousFillAmountRadiusBar;
    public string textDamage;
    public string textRadius;
}
