/// <summary>
/// Window prefabs that UIFactory opens through ResourcesLoader.
/// </summary>
public enum ID_Window
{
    /// <summary>
    /// The values are implicit and consecutive from 0, so inserting or reordering members changes
    /// the number of every member after it.
    /// </summary>
    UIWindowShop,
    UIWindowBuyResurrection,
    UIWindowBuySpins,
    UIWindowConfirm,
    UIWindowDialogOK,
    UIWindowDiscountOffer,
    UIWindowGirlTalk,
    WindowDefeat,
    WindowPause,
    WindowSetting,
    WindowVictory,
    UIWindowResurrection,
    UIWindowProcessing,
    UIWindowBonus,
    UIWindowNewSeason,
    UIWindowRateUs,
    UIWindowBuyRes,
    UIWindow3DiscountOffer,
    UIChooseWeapon
}
