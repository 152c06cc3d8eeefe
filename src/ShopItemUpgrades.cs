using System;
using UnityEngine;

/// <summary>
/// Shop data of one weapon or spell. upgrades[k] describes grade k: its bars and texts, and its
/// price, which is paid to reach grade k from the grade below. The grade itself lives in the save
/// (-1 = locked).
/// </summary>
[Serializable]
public abstract class ShopItemUpgrades
{
    public int id;
    [SerializeField]
    private string TitleTextID;
    public Sprite spriteIcon;
    public PriceByMoney priceUnlock;
    public UpgradeData[] upgrades;

    public string TitleText { get { return LocalizationFacade.GetTextById(TitleTextID); } }

    public abstract int indexCurrentUpgrade { get; }

    public int indexMaxUpgrade { get { return upgrades.Length - 1; } }

    /// <summary>
    /// The grade the next purchase buys (the last grade once the maximum is reached): its previous
    /// fills are the current grade's, its fills and texts the gain, its price the cost.
    /// </summary>
    public UpgradeData currentUpgrade { get { return upgrades[Mathf.Clamp(indexCurrentUpgrade + 1, 0, indexMaxUpgrade)]; } }

    public bool EnoughMoneyForPurchase()
    {
        return currentUpgrade.price.EnoughForPurchase;
    }

    public void ExecutePurchase()
    {
        currentUpgrade.price.TakePaid();
        SetUpgradeInSave(indexCurrentUpgrade + 1);
    }

    public void ExecuteUnlock()
    {
        priceUnlock.TakePaid();
        SetUpgradeInSave(0);
    }

    protected abstract void SetUpgradeInSave(int upgrade);
}
