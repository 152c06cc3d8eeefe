/*
 * A price in coins: affordable while the save's Money covers it, and paid by subtracting it from
 * Money.
 */
using System;

[Serializable]
public class PriceByMoney : PriceBase
{
    public int price;
    public override bool EnoughForPurchase => UserSaves.instance.Money >= price;

    public override void TakePaid()
    {
        UserSaves.instance.Money -= price;
    }
}
