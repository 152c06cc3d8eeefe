/*
 * Presents a discounted bundle of coins, resurrections and spins that is bought through an IAP
 * button. Fill must be called with the pack's data before the window is used. A completed purchase
 * credits the bundle, marks the offer accepted and closes the window, while closing without buying
 * marks it declined; either result starts the offer's reload timer in ShopMoneyData.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using System;

public class UIWindowDiscountOffer : UIWindow
{
    public Button buttonClose;
    public Text textCountCoins;
    public Text textCountHearts;
    public Text textCountSpins;
    public IAPButton butttonPurshase;

    const string idTranslatable_1PC = "1pc";

    ShopMoneyData data;

    protected override void Start()
    {
        base.Start();
        buttonClose.onClick.AddListener(OnClickClose);
    }

    public void Fill(ShopMoneyData _data)
    {
        data = _data;

        // The name of the discounted product enum value is used as the store product ID.
        butttonPurshase.productId = data.discoundedProductID.ToString();
        butttonPurshase.gameObject.SetActive(true);
        textCountCoins.text = data.discountedAmountMoney.ToString();
        string postfix = LocalizationFacade.GetTextById(idTranslatable_1PC);
        // The count is followed directly by the localized postfix, with no space between them.
        textCountHearts.text = string.Format("{0}{1}", data.discountedAmountResurrections, postfix);
        textCountSpins.text = string.Format("{0}{1}", data.discountedAmountSpins, postfix);

        // Clears earlier handlers so that filling the window again does not credit the bundle
        // twice for one purchase.
        butttonPurshase.onPurchaseComplete.RemoveAllListeners();

        butttonPurshase.onPurchaseComplete.AddListener((product) =>
        {
            UserSaves.instance.TimePointAnyPurchase = DateTime.Now.ToFileTime();
            UserSaves.instance.Money += data.discountedAmountMoney;
            UserSaves.instance.CountResurrection += data.discountedAmountResurrections;
            UserSaves.instance.Spins += data.discountedAmountSpins;
            data.SetResultOfPlayerActions(true);
            GPS_CloudSaver.PushGameDataToCloud();
            CallBackHideDestoyWindow();
        });
    }
    void OnClickClose()
    {
        data.SetResultOfPlayerActions(false);
        CallBackHideDestoyWindow(); 
    }
    protected override void OnClickAlternativeButtonClose()
    {
        data.SetResultOfPlayerActions(false);
        base.OnClickAlternativeButtonClose();
    }
}
