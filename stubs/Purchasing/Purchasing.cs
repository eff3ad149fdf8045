// Stand-in for Unity IAP (UnityEngine.Purchasing), a billing service.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace UnityEngine.Purchasing
{
    /// <summary>How a product is bought.</summary>
    public enum ProductType
    {
        Consumable,
        NonConsumable,
        Subscription
    }

    /// <summary>Whether the app has finished with a purchase.</summary>
    public enum PurchaseProcessingResult
    {
        Complete,
        Pending
    }

    /// <summary>Why a purchase failed.</summary>
    public enum PurchaseFailureReason
    {
        PurchasingUnavailable,
        ExistingPurchasePending,
        ProductUnavailable,
        SignatureInvalid,
        UserCancelled,
        PaymentDeclined,
        DuplicateTransaction,
        Unknown
    }

    /// <summary>Why initialisation failed.</summary>
    public enum InitializationFailureReason
    {
        PurchasingUnavailable,
        NoProductsAvailable,
        AppNotKnown
    }

    /// <summary>Store names for store-specific ids.</summary>
    public static class AppleAppStore
    {
        public const string Name = "AppleAppStore";
    }

    /// <summary>Store names for store-specific ids.</summary>
    public static class GooglePlay
    {
        public const string Name = "GooglePlay";
    }

    /// <summary>A product's ids in particular stores.</summary>
    public class IDs : IEnumerable<KeyValuePair<string, string>>
    {
        private readonly Dictionary<string, string> m_Dic = new Dictionary<string, string>();

        public void Add(string id, params string[] stores)
        {
            foreach (string store in stores)
            {
                m_Dic[store] = id;
            }
        }

        internal string SpecificIDForStore(string store, string defaultValue)
        {
            string id;
            return m_Dic.TryGetValue(store, out id) ? id : defaultValue;
        }

        public IEnumerator<KeyValuePair<string, string>> GetEnumerator()
        {
            return m_Dic.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return m_Dic.GetEnumerator();
        }
    }

    /// <summary>A product as configured: its id, its id in the store, its type.</summary>
    public class ProductDefinition
    {
        public ProductDefinition(string id, string storeSpecificId, ProductType type)
        {
            this.id = id;
            this.storeSpecificId = storeSpecificId;
            this.type = type;
        }

        public ProductDefinition(string id, ProductType type) : this(id, id, type)
        {
        }

        public string id { get; private set; }

        public string storeSpecificId { get; private set; }

        public ProductType type { get; private set; }
    }

    /// <summary>A product's price and texts as the store tells them.</summary>
    public class ProductMetadata
    {
        public ProductMetadata(string priceString, string title, string description, string currencyCode, decimal localizedPrice)
        {
            localizedPriceString = priceString;
            localizedTitle = title;
            localizedDescription = description;
            isoCurrencyCode = currencyCode;
            this.localizedPrice = localizedPrice;
        }

        public ProductMetadata()
        {
        }

        public string localizedPriceString { get; internal set; }

        public string localizedTitle { get; internal set; }

        public string localizedDescription { get; internal set; }

        public string isoCurrencyCode { get; internal set; }

        public decimal localizedPrice { get; internal set; }
    }

    /// <summary>A product the store knows, with its receipt once bought.</summary>
    public class Product
    {
        internal Product(ProductDefinition definition, ProductMetadata metadata)
        {
            this.definition = definition;
            this.metadata = metadata;
            availableToPurchase = true;
        }

        public ProductDefinition definition { get; private set; }

        public ProductMetadata metadata { get; internal set; }

        public bool availableToPurchase { get; internal set; }

        public string transactionID { get; internal set; }

        public string receipt { get; internal set; }

        public bool hasReceipt
        {
            get { return !string.IsNullOrEmpty(receipt); }
        }
    }

    /// <summary>The store's products.</summary>
    public class ProductCollection
    {
        private readonly List<Product> m_Products;

        internal ProductCollection(List<Product> products)
        {
            m_Products = products;
        }

        public Product[] all
        {
            get { return m_Products.ToArray(); }
        }

        public Product WithID(string id)
        {
            return m_Products.Find(p => p.definition.id == id);
        }

    }

    /// <summary>A purchase the store reports.</summary>
    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product purchasedProduct)
        {
            this.purchasedProduct = purchasedProduct;
        }

        public Product purchasedProduct { get; private set; }
    }

    /// <summary>What the app gives the store to hear its answers.</summary>
    public interface IStoreListener
    {
        void OnInitializeFailed(InitializationFailureReason error);

        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);

        void OnPurchaseFailed(Product i, PurchaseFailureReason p);

        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
    }

    /// <summary>The initialised store: its products and purchases.</summary>
    public interface IStoreController
    {
        ProductCollection products { get; }

        void InitiatePurchase(Product product);

        void InitiatePurchase(string productId);

        void ConfirmPendingPurchase(Product product);
    }

    /// <summary>A store-specific extension.</summary>
    public interface IStoreExtension
    {
    }

    /// <summary>Apple's extension: restoring earlier purchases.</summary>
    public interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
    }

    /// <summary>Gives the store-specific extensions.</summary>
    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    /// <summary>A store module given to ConfigurationBuilder.</summary>
    public interface IPurchasingModule
    {
    }

    /// <summary>
    /// The store module: Google Play on this platform. It answers every purchase unpaid unless a
    /// test sets AnswersPaid; prices come from SetPrice, else 0.99 USD.
    /// </summary>
    public class StandardPurchasingModule : IPurchasingModule
    {
        private static StandardPurchasingModule instance;

        private static readonly Dictionary<string, decimal> prices = new Dictionary<string, decimal>();

        /// <summary>Test-only: true makes the store charge purchases as paid. Default false.</summary>
        public static bool AnswersPaid;

        public static StandardPurchasingModule Instance()
        {
            if (instance == null)
            {
                instance = new StandardPurchasingModule();
            }
            return instance;
        }

        /// <summary>The store's price for a product id (USD), as the store's own catalogue holds it.</summary>
        public static void SetPrice(string productId, decimal price)
        {
            prices[productId] = price;
        }

        internal static decimal PriceOf(string productId)
        {
            decimal price;
            return prices.TryGetValue(productId, out price) ? price : 0.99m;
        }
    }

    /// <summary>The products the app configures before initialising.</summary>
    public class ConfigurationBuilder
    {
        private readonly List<ProductDefinition> m_Products = new List<ProductDefinition>();

        private ConfigurationBuilder()
        {
        }

        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
        {
            // Every module passed in is ignored and each call returns a new, empty builder,
            // whereas in Unity IAP the modules choose the store that sells the products.
            return new ConfigurationBuilder();
        }

        public HashSet<ProductDefinition> products
        {
            get { return new HashSet<ProductDefinition>(m_Products); }
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            return AddProduct(id, type, null);
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            string storeId = storeIDs == null ? id : storeIDs.SpecificIDForStore(GooglePlay.Name, id);
            m_Products.RemoveAll(p => p.id == id);
            m_Products.Add(new ProductDefinition(id, storeId, type));
            return this;
        }

        internal List<ProductDefinition> Definitions
        {
            get { return m_Products; }
        }
    }

    /// <summary>
    /// Starts the store with the configured products and tells the listener.
    /// </summary>
    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            // Initialize answers the listener at once, within this call, whereas Unity IAP answers
            // later, after the store replies with its own metadata. Here the title is the product
            // id, the description is empty and the currency is always USD. The price comes from
            // SetPrice, else 0.99, so SetPrice("gems", 4.5m) gives "$4.50".
            if (builder.Definitions.Count == 0)
            {
                listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
                return;
            }
            List<Product> products = new List<Product>();
            foreach (ProductDefinition definition in builder.Definitions)
            {
                decimal price = StandardPurchasingModule.PriceOf(definition.id);
                string priceString = "$" + price.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
                products.Add(new Product(definition, new ProductMetadata(priceString, definition.id, string.Empty, "USD", price)));
            }
            Store store = new Store(listener, products);
            listener.OnInitialized(store, store);
        }
    }

    /// <summary>
    /// The store: charges each purchase (unpaid unless AnswersPaid), and restores nothing.
    /// </summary>
    internal class Store : IStoreController, IExtensionProvider, IAppleExtensions
    {
        private readonly IStoreListener m_Listener;

        private int m_Transactions;

        internal Store(IStoreListener listener, List<Product> products)
        {
            m_Listener = listener;
            this.products = new ProductCollection(products);
        }

        public ProductCollection products { get; private set; }

        public void InitiatePurchase(string productId)
        {
            Product product = products.WithID(productId);
            if (product == null)
            {
                Debug.Log("Purchasing: unknown product " + productId);
                m_Listener.OnPurchaseFailed(null, PurchaseFailureReason.ProductUnavailable);
                return;
            }
            InitiatePurchase(product);
        }

        public void InitiatePurchase(Product product)
        {
            if (product == null || !product.availableToPurchase)
            {
                m_Listener.OnPurchaseFailed(product, PurchaseFailureReason.ProductUnavailable);
                return;
            }
            if (!StandardPurchasingModule.AnswersPaid)
            {
                Debug.Log("Purchasing: " + product.definition.id + " was not paid");
                m_Listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                return;
            }
            m_Transactions++;
            product.transactionID = "T" + m_Transactions;
            // The receipt here holds only Store and TransactionID, whereas Unity IAP's unified
            // receipt also carries the store's Payload.
            product.receipt = "{\"Store\":\"" + GooglePlay.Name + "\",\"TransactionID\":\"" + product.transactionID + "\"}";
            if (m_Listener.ProcessPurchase(new PurchaseEventArgs(product)) == PurchaseProcessingResult.Complete)
            {
                ConfirmPendingPurchase(product);
            }
        }

        /// <summary>Finishes a purchase; a consumable's receipt is used up.</summary>
        public void ConfirmPendingPurchase(Product product)
        {
            if (product != null && product.definition.type == ProductType.Consumable)
            {
                product.receipt = null;
            }
        }

        public T GetExtension<T>() where T : IStoreExtension
        {
            return this is T extension ? extension : default(T);
        }

        public void RestoreTransactions(Action<bool> callback)
        {
            if (callback != null)
            {
                // This stub calls back with true at once and replays nothing, whereas on Apple
                // platforms Unity IAP asks the App Store and passes each restored purchase through
                // ProcessPurchase.
                callback(true);
            }
        }
    }
}
