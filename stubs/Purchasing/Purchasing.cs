// Billing stand-in that answers unpaid: stands in for Unity IAP (UnityEngine.Purchasing). There is no
// store here. UnityPurchasing.Initialize answers OnInitialized on the next frame with a controller
// holding the products the builder added (no price: localizedPriceString is empty). Every
// InitiatePurchase answers OnPurchaseFailed(product, PaymentDeclined), unless a test has set
// StoreStandIn.PayNextPurchase: then that one purchase is paid (ProcessPurchase) and the switch
// resets. Restoring purchases finds nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    // Only tests set this: the next InitiatePurchase is paid instead of declined, once.
    public static class StoreStandIn
    {
        public static bool PayNextPurchase;
    }

    public enum ProductType
    {
        Consumable = 0,
        NonConsumable = 1,
        Subscription = 2
    }

    public enum PurchaseProcessingResult
    {
        Complete = 0,
        Pending = 1
    }

    public enum PurchaseFailureReason
    {
        PurchasingUnavailable = 0,
        ExistingPurchasePending = 1,
        ProductUnavailable = 2,
        SignatureInvalid = 3,
        UserCancelled = 4,
        PaymentDeclined = 5,
        DuplicateTransaction = 6,
        Unknown = 7
    }

    public enum InitializationFailureReason
    {
        PurchasingUnavailable = 0,
        NoProductsAvailable = 1,
        AppNotKnown = 2
    }

    public class ProductDefinition
    {
        public string id { get; private set; }
        public string storeSpecificId { get; private set; }
        public ProductType type { get; private set; }

        public ProductDefinition(string id, string storeSpecificId, ProductType type)
        {
            this.id = id;
            this.storeSpecificId = storeSpecificId;
            this.type = type;
        }

        public ProductDefinition(string id, ProductType type) : this(id, id, type) { }
    }

    public class ProductMetadata
    {
        public string localizedPriceString { get; private set; }
        public string localizedTitle { get; private set; }
        public string localizedDescription { get; private set; }
        public string isoCurrencyCode { get; private set; }
        public decimal localizedPrice { get; private set; }

        public ProductMetadata(string priceString, string title, string description, string currencyCode, decimal localizedPrice)
        {
            localizedPriceString = priceString;
            localizedTitle = title;
            localizedDescription = description;
            isoCurrencyCode = currencyCode;
            this.localizedPrice = localizedPrice;
        }

        public ProductMetadata() : this(string.Empty, string.Empty, string.Empty, string.Empty, 0m) { }
    }

    public class Product
    {
        public ProductDefinition definition { get; private set; }
        public ProductMetadata metadata { get; private set; }
        public bool availableToPurchase { get; private set; }
        /// <summary>
        /// Always false in this stub, even after a test purchase is paid; in Unity IAP a product
        /// that has been bought carries a receipt.
        /// </summary>
        public bool hasReceipt { get { return false; } }

        public Product(ProductDefinition definition, ProductMetadata metadata)
        {
            this.definition = definition;
            this.metadata = metadata;
            availableToPurchase = true;
        }
    }

    public class ProductCollection
    {
        private readonly List<Product> products = new List<Product>();

        public Product[] all { get { return products.ToArray(); } }

        internal void Add(Product product) { products.Add(product); }

        public Product WithID(string id)
        {
            for (int i = 0; i < products.Count; i++)
                if (products[i].definition.id == id) return products[i];
            return null;
        }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; private set; }

        public PurchaseEventArgs(Product purchasedProduct)
        {
            this.purchasedProduct = purchasedProduct;
        }
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
        void InitiatePurchase(string productId);
        void InitiatePurchase(Product product, string payload);
        void InitiatePurchase(string productId, string payload);
        void ConfirmPendingPurchase(Product product);
    }

    public interface IStoreListener
    {
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
    }

    public interface IStoreExtension { }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public interface IPurchasingModule { }

    public class StandardPurchasingModule : IPurchasingModule
    {
        private static StandardPurchasingModule instance;

        public static StandardPurchasingModule Instance()
        {
            if (instance == null) instance = new StandardPurchasingModule();
            return instance;
        }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

        private ConfigurationBuilder() { }

        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
        {
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            products.Add(new ProductDefinition(id, type));
            return this;
        }
    }

    public static class UnityPurchasing
    {
        // Answers OnInitialized on the next frame, as a store would answer later.
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            StoreController controller = new StoreController(listener);
            for (int i = 0; i < builder.products.Count; i++)
                controller.AddProduct(builder.products[i]);
            // This stub never calls OnInitializeFailed, not even when the builder holds no
            // products; Unity IAP reports NoProductsAvailable in that case.
            Action answer = null;
            answer = () =>
            {
                Host.Tick -= answer;
                listener.OnInitialized(controller, new ExtensionProvider());
            };
            Host.Tick += answer;
        }
    }

    internal class StoreController : IStoreController
    {
        private readonly IStoreListener listener;
        private readonly ProductCollection collection = new ProductCollection();

        public StoreController(IStoreListener listener)
        {
            this.listener = listener;
        }

        public ProductCollection products { get { return collection; } }

        internal void AddProduct(ProductDefinition definition)
        {
            if (collection.WithID(definition.id) == null)
                collection.Add(new Product(definition, new ProductMetadata()));
        }

        public void InitiatePurchase(string productId) { InitiatePurchase(productId, string.Empty); }
        public void InitiatePurchase(Product product) { InitiatePurchase(product, string.Empty); }

        public void InitiatePurchase(string productId, string payload)
        {
            Product product = collection.WithID(productId);
            if (product == null)
            {
                listener.OnPurchaseFailed(new Product(new ProductDefinition(productId, ProductType.Consumable), new ProductMetadata()),
                    PurchaseFailureReason.ProductUnavailable);
                return;
            }
            InitiatePurchase(product, payload);
        }

        public void InitiatePurchase(Product product, string payload)
        {
            if (StoreStandIn.PayNextPurchase)
            {
                StoreStandIn.PayNextPurchase = false;
                // The PurchaseProcessingResult is dropped here: a Pending answer is neither kept
                // nor sent again, whereas Unity IAP holds a pending purchase until
                // ConfirmPendingPurchase.
                listener.ProcessPurchase(new PurchaseEventArgs(product));
                return;
            }
            listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
        }

        /// <summary>
        /// Empty in this stub, since no purchase is ever held pending; in Unity IAP this finishes a
        /// purchase that ProcessPurchase answered with Pending.
        /// </summary>
        public void ConfirmPendingPurchase(Product product) { }
    }

    internal class ExtensionProvider : IExtensionProvider
    {
        public T GetExtension<T>() where T : IStoreExtension
        {
            object extension = new RestoreExtension();
            return extension is T ? (T)extension : default(T);
        }
    }

    // Restoring finds nothing to restore: the callback answers true (the request went through) and no
    // ProcessPurchase follows.
    internal class RestoreExtension : IAppleExtensions
    {
        public void RestoreTransactions(Action<bool> callback)
        {
            if (callback != null) callback(true);
        }
    }
}
