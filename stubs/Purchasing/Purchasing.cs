// Stand-in for the in-app billing kit (UnityEngine.Purchasing): a plain store that answers unpaid.
// Initialize hands the listener a controller holding the configured products, their price unknown
// (no price string, no currency code, a price of 0). A purchase always fails with a reason; a restore
// finds no store to ask. Only a test's own call sets a price or delivers a purchase (StandInStore).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable }
    public enum PurchaseProcessingResult { Complete }
    public enum PurchaseFailureReason { PurchasingUnavailable }
    public enum InitializationFailureReason { }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IStoreExtension { }
    public interface IExtensionProvider { T GetExtension<T>() where T : IStoreExtension; }
    public interface IAppleExtensions : IStoreExtension { void RestoreTransactions(Action<bool> callback); }

    public interface IPurchasingModule { }
    public class StandardPurchasingModule : IPurchasingModule
    {
        static readonly StandardPurchasingModule instance = new StandardPurchasingModule();
        public static StandardPurchasingModule Instance() { return instance; }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();
        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) { return new ConfigurationBuilder(); }
        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            products.Add(new ProductDefinition(id));
            return this;
        }
    }

    public class ProductDefinition
    {
        internal ProductDefinition(string id) { this.id = storeSpecificId = id; }
        public string id { get; }
        public string storeSpecificId { get; }
    }

    public class ProductMetadata
    {
        public string isoCurrencyCode { get; internal set; } = "";
        public decimal localizedPrice { get; internal set; }
    }

    public class Product
    {
        internal Product(ProductDefinition definition) { this.definition = definition; }
        public ProductDefinition definition { get; }
        public ProductMetadata metadata { get; } = new ProductMetadata();
        public bool availableToPurchase { get { return true; } }
        public string receipt { get; internal set; }
    }

    public class ProductCollection
    {
        internal readonly List<Product> all = new List<Product>();
        /// <summary>The product with that id, or null when it was not configured.</summary>
        public Product WithID(string id) { return all.FirstOrDefault(p => p.definition.id == id); }
    }

    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product purchasedProduct) { this.purchasedProduct = purchasedProduct; }
        public Product purchasedProduct { get; }
    }

    public static class UnityPurchasing
    {
        /// <summary>Hands the listener a controller holding the configured products.</summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var store = new StandInStore(listener);
            store.products.all.AddRange(builder.products.Select(d => new Product(d)));
            StandInStore.current = store;
            listener.OnInitialized(store, store);
        }
    }

    /// <summary>The store behind the controller; its static members are the tests' hooks.</summary>
    public class StandInStore : IStoreController, IExtensionProvider, IAppleExtensions
    {
        internal static StandInStore current;
        readonly IStoreListener listener;
        int transactions;

        internal StandInStore(IStoreListener listener) { this.listener = listener; }

        public ProductCollection products { get; } = new ProductCollection();

        /// <summary>No purchase goes through: the listener is told it failed.</summary>
        public void InitiatePurchase(Product product) { listener.OnPurchaseFailed(product, PurchaseFailureReason.PurchasingUnavailable); }

        public T GetExtension<T>() where T : IStoreExtension { return this is T extension ? extension : default(T); }

        /// <summary>There is no store account to restore from: the restore fails.</summary>
        public void RestoreTransactions(Action<bool> callback) { callback(false); }

        static Product Find(string id)
        {
            var product = current?.products.WithID(id);
            if (product == null) throw new InvalidOperationException("No product " + id + " in an initialized store");
            return product;
        }

        /// <summary>Test hook: gives a configured product a known price.</summary>
        public static void SetPrice(string id, decimal price, string isoCurrencyCode)
        {
            var metadata = Find(id).metadata;
            metadata.localizedPrice = price;
            metadata.isoCurrencyCode = isoCurrencyCode;
        }

        /// <summary>Test hook: the store delivers a purchase of a configured product to the listener's ProcessPurchase.</summary>
        public static PurchaseProcessingResult Deliver(string id)
        {
            var product = Find(id);
            product.receipt = "{\"Store\":\"StandIn\",\"TransactionID\":\"" + ++current.transactions + "\",\"Payload\":\"\"}";
            return current.listener.ProcessPurchase(new PurchaseEventArgs(product));
        }
    }
}
