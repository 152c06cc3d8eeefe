/*
 * Shows a fixed coin bundle on an in-app purchase button and credits it when the store reports a
 * completed purchase.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using UnityEngine.Events;

public class UIDiscountOffer : MonoBehaviour
{
    public IAPButton iapButton;

    public int amountMoney = 100;
    public Text textMoney;

    private void Start()
    {
        textMoney.text = amountMoney.ToString();

        iapButton.onPurchaseComplete.AddListener(delegate(Product product)
        {
            // Records the purchase moment as Windows file time, adds the coins, then pushes game
            // data to the cloud.
            UserSaves.instance.TimePointAnyPurchase = DateTime.Now.ToFileTime();
            UserSaves.instance.Money += amountMoney;
            GPS_CloudSaver.PushGameDataToCloud();
        });

        iapButton.onPurchaseFailed.AddListener(delegate(Product product, PurchaseFailureReason failureReason)
        {
            Debug.Log("failure product, reason = " + failureReason.ToString());
        });
    }
}
