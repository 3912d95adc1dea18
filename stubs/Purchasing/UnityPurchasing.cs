// Stand-in for the Unity IAP store SDK (not the SDK): a billing stand-in that reaches no store.
// Initialize prices the added products from the catalog that the host passes in; every purchase
// is answered unpaid. Only a test's own call to TestOnlyCompletePurchase answers one paid.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }
    public enum PurchaseProcessingResult { Complete, Pending }
    public enum PurchaseFailureReason { PurchasingUnavailable, ProductUnavailable, PaymentDeclined, Unknown }
    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args);
        void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IStoreExtension { }
    public interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public interface IPurchasingModule { }

    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();
        public static ConfigurationBuilder Instance(IPurchasingModule module) => new ConfigurationBuilder();
        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            products.Add(new ProductDefinition { id = id, storeSpecificId = id, type = type });
            return this;
        }
    }

    public class ProductDefinition
    {
        public string id;
        public string storeSpecificId;
        public ProductType type;
    }

    public class ProductMetadata
    {
        public string localizedPriceString;
        public decimal localizedPrice;
        public string isoCurrencyCode;
    }

    public class Product
    {
        public ProductDefinition definition;
        public ProductMetadata metadata;
        public bool availableToPurchase;
        public string receipt;
    }

    public class ProductCollection
    {
        internal readonly List<Product> all = new List<Product>();
        public Product WithID(string id) => all.FirstOrDefault(p => p.definition.id == id);
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; }
        internal PurchaseEventArgs(Product product) { purchasedProduct = product; }
    }

    public static class UnityPurchasing
    {
        /// <summary>Each product's price in US dollars, passed in by the host; a product not listed is not for sale.</summary>
        public static readonly Dictionary<string, decimal> Catalog = new Dictionary<string, decimal>();

        private static Store store;

        private class Store : IStoreController, IExtensionProvider
        {
            public IStoreListener listener;
            public ProductCollection products { get; } = new ProductCollection();

            /// <summary>
            /// Every purchase fails at once as PaymentDeclined, while the real store opens a
            /// purchase flow and may complete it through ProcessPurchase.
            /// </summary>
            public void InitiatePurchase(Product product) => listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);

            /// <summary>
            /// This always returns null, whereas the real provider returns an extension object such
            /// as IAppleExtensions, so RestoreTransactions cannot be called through it.
            /// </summary>
            public T GetExtension<T>() where T : IStoreExtension => default;
        }

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            store = new Store { listener = listener };
            foreach (ProductDefinition definition in builder.products)
            {
                bool listed = Catalog.TryGetValue(definition.id, out decimal price);
                store.products.all.Add(new Product
                {
                    definition = definition,
                    availableToPurchase = listed,
                    metadata = new ProductMetadata { localizedPrice = price, isoCurrencyCode = "USD", localizedPriceString = listed ? price.ToString("$0.00", CultureInfo.InvariantCulture) : "" }
                });
            }
            // The listener is called back synchronously inside Initialize, where real Unity IAP
            // reports initialization asynchronously, after contacting the store.
            if (store.products.all.Any(p => p.availableToPurchase))
                listener.OnInitialized(store, store);
            else
                listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
        }

        /// <summary>For a test's own call only: the store answers a purchase of the product as paid.</summary>
        public static PurchaseProcessingResult TestOnlyCompletePurchase(string productId) =>
            store.listener.ProcessPurchase(new PurchaseEventArgs(store.products.WithID(productId)));
    }
}
