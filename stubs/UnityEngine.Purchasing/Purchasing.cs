// Stands in for Unity IAP (UnityEngine.Purchasing, codeless IAP): a plain stand-in, not the real store.
// The store answers unpaid: initialisation fails, GetProduct gives null and a purchase fails with
// PurchasingUnavailable, unless the test's own Host.ApproveStorePurchases(true) sets it to approve;
// then initialisation succeeds, every product id is known (price "$0.01", as Unity's editor fake
// store shows) and a purchase completes.
//
// Initialising purchasing (IAP_Manager): implement IStoreListener and call
//     UnityPurchasing.Initialize(listener, ConfigurationBuilder.Instance(StandardPurchasingModule.Instance()));
// On the next frame the store calls listener.OnInitialized(controller, extensions), or
// listener.OnInitializeFailed(InitializationFailureReason.PurchasingUnavailable).
// IStoreListener here has only those two members (the store calls nothing else): purchases are made
// by clicking an IAPButton and answer at once on its onPurchaseComplete / onPurchaseFailed.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum PurchaseFailureReason { PurchasingUnavailable }

    public enum InitializationFailureReason { PurchasingUnavailable }

    public interface IStoreController { }

    public interface IExtensionProvider { }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
    }

    public interface IPurchasingModule { }

    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
    }

    public class ConfigurationBuilder
    {
        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) => new ConfigurationBuilder();
    }

    public static class UnityPurchasing
    {
        internal static bool s_Approve;

        sealed class Store : IStoreController, IExtensionProvider { }

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            Engine.AddJob(() =>
            {
                if (s_Approve)
                {
                    var store = new Store();
                    listener.OnInitialized(store, store);
                }
                else listener.OnInitializeFailed(InitializationFailureReason.PurchasingUnavailable);
                return true;
            });
        }
    }

    public class ProductDefinition
    {
        public string id { get; }
        internal ProductDefinition(string id) { this.id = id; }
    }

    public class ProductMetadata
    {
        public string localizedPriceString { get; }
        internal ProductMetadata(string localizedPriceString) { this.localizedPriceString = localizedPriceString; }
    }

    public class Product
    {
        public ProductDefinition definition { get; }
        public ProductMetadata metadata { get; }

        internal Product(string id)
        {
            definition = new ProductDefinition(id);
            metadata = new ProductMetadata("$0.01");
        }
    }

    public class CodelessIAPStoreListener
    {
        static CodelessIAPStoreListener s_Instance;
        readonly Dictionary<string, Product> m_Products = new Dictionary<string, Product>();

        public static CodelessIAPStoreListener Instance => s_Instance ??= new CodelessIAPStoreListener();

        // Null while the store does not approve, as before purchasing is initialised.
        public Product GetProduct(string productID)
        {
            if (!UnityPurchasing.s_Approve) return null;
            if (!m_Products.TryGetValue(productID, out Product product)) m_Products[productID] = product = new Product(productID);
            return product;
        }

        // As Unity IAP, a purchase that cannot be made reports no product.
        internal void InitiatePurchase(IAPButton button)
        {
            Product product = GetProduct(button.productId);
            if (product != null) button.onPurchaseComplete.Invoke(product);
            else button.onPurchaseFailed.Invoke(null, PurchaseFailureReason.PurchasingUnavailable);
        }
    }
}
