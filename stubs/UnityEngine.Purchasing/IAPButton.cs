// Stands in for Unity IAP's IAPButton (codeless IAP): a plain stand-in, not the real store. A click
// (Host.Click) on an active button, interactable if it has a Button, asks the store to buy productId;
// the store answers at once on onPurchaseComplete or onPurchaseFailed (see Purchasing.cs).
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine.Purchasing
{
    public class IAPButton : MonoBehaviour, IPointerClickHandler
    {
        [Serializable]
        public class OnPurchaseCompletedEvent : UnityEvent<Product> { }

        [Serializable]
        public class OnPurchaseFailedEvent : UnityEvent<Product, PurchaseFailureReason> { }

        public string productId;
        public Text priceText;
        public OnPurchaseCompletedEvent onPurchaseComplete = new OnPurchaseCompletedEvent();
        public OnPurchaseFailedEvent onPurchaseFailed = new OnPurchaseFailedEvent();

        public void UpdateText()
        {
            Product product = CodelessIAPStoreListener.Instance.GetProduct(productId);
            if (product != null && priceText != null) priceText.text = product.metadata.localizedPriceString;
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (!isActiveAndEnabled) return;
            Button button = GetComponent<Button>();
            if (button != null && (!button.isActiveAndEnabled || !button.IsInteractable())) return;
            CodelessIAPStoreListener.Instance.InitiatePurchase(this);
        }
    }
}
