/*
 * A shop entry for buying money. AddIAPButton activates the in-app purchase button and hides the
 * ordinary buy button, and RemoveIAPButton does the reverse.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;

    public class ShopMoneyItem : MonoBehaviour
    {
        public IAPButton iapButton;
        public Button buttonBuy;
        public Text textTitle;
        public Text textRealPrice;
        public Text textAmountMoney;
        public Image imageIcon;

        void Start()
        {
            // The purchase button's text is refreshed only once IAP initialization has completed.
            if (IAP_Manager.initializationComplete)
            {
                iapButton.UpdateText();
            }
        }

        public void AddIAPButton()
        {
            iapButton.gameObject.SetActive(true);
            buttonBuy.gameObject.SetActive(false);
        }

        public void RemoveIAPButton()
        {
            iapButton.gameObject.SetActive(false);
            buttonBuy.gameObject.SetActive(true);
        }
    }
