// Stand-in for Unity IAP (UnityEngine.Purchasing): a billing service that knows no price and declines every purchase. Test-only hook, called by nothing here: TestStore.SetPrice(id, price, priceString, currency) gives a product its price, TestStore.AllowPurchases = true lets purchases through (ProcessPurchase instead of OnPurchaseFailed with PaymentDeclined), TestStore.Reset() undoes both.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        Consumable
    }

    public enum PurchaseProcessingResult
    {
        Complete,
        Pending
    }

    public enum PurchaseFailureReason
    {
        ProductUnavailable,
        PaymentDeclined
    }

    public enum InitializationFailureReason
    {
        PurchasingUnavailable,
        NoProductsAvailable,
        AppNotKnown
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);

        void OnInitializeFailed(InitializationFailureReason error);

        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);

        void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
    }

    public interface IExtensionProvider
    {
    }

    public interface IStoreController
    {
        ProductCollection products { get; }

        void InitiatePurchase(Product product);

        void InitiatePurchase(string productId);
    }

    public class StandardPurchasingModule
    {
        private StandardPurchasingModule()
        {
        }

        public static StandardPurchasingModule Instance()
        {
            return new StandardPurchasingModule();
        }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<string> ProductIds = new List<string>();

        private ConfigurationBuilder()
        {
        }

        public static ConfigurationBuilder Instance(StandardPurchasingModule module)
        {
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            if (!ProductIds.Contains(id))
            {
                ProductIds.Add(id);
            }
            return this;
        }
    }

    public static class UnityPurchasing
    {
        /// <summary>
        /// Answers at once: OnInitialized with every product added to the builder.
        /// </summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            StoreController controller = new StoreController(listener,
                builder.ProductIds.Select(id => new Product(id, true)));
            Debug.Log("Store: initialised with " + string.Join(", ", builder.ProductIds));
            listener.OnInitialized(controller, new ExtensionProvider());
        }
    }

    public class ProductDefinition
    {
        internal ProductDefinition(string id)
        {
            this.id = id;
        }

        public string id { get; private set; }
    }

    public class ProductMetadata
    {
        internal ProductMetadata(decimal localizedPrice, string localizedPriceString, string isoCurrencyCode)
        {
            this.localizedPrice = localizedPrice;
            this.localizedPriceString = localizedPriceString;
            this.isoCurrencyCode = isoCurrencyCode;
        }

        public decimal localizedPrice { get; private set; }

        public string localizedPriceString { get; private set; }

        public string isoCurrencyCode { get; private set; }
    }

    public class Product
    {
        internal Product(string id, bool availableToPurchase)
        {
            definition = new ProductDefinition(id);
            this.availableToPurchase = availableToPurchase;
        }

        public ProductDefinition definition { get; private set; }

        /// <summary>
        /// The price TestStore.SetPrice gave this product, else none (0, "", "").
        /// </summary>
        public ProductMetadata metadata
        {
            get { return TestStore.MetadataFor(definition.id); }
        }

        public bool availableToPurchase { get; private set; }
    }

    public class ProductCollection
    {
        private readonly List<Product> _products;

        internal ProductCollection(IEnumerable<Product> products)
        {
            _products = products.ToList();
        }

        /// <summary>
        /// The product with this id, or null.
        /// </summary>
        public Product WithID(string id)
        {
            return _products.FirstOrDefault(product => product.definition.id == id);
        }
    }

    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product purchasedProduct)
        {
            this.purchasedProduct = purchasedProduct;
        }

        public Product purchasedProduct { get; private set; }
    }

    internal class ExtensionProvider : IExtensionProvider
    {
    }

    /// <summary>
    /// A purchase of a product the store doesn't sell fails with ProductUnavailable; any other is
    /// declined (PaymentDeclined) unless TestStore.AllowPurchases, when ProcessPurchase gets it.
    /// </summary>
    internal class StoreController : IStoreController
    {
        private readonly IStoreListener _listener;

        public StoreController(IStoreListener listener, IEnumerable<Product> products)
        {
            _listener = listener;
            this.products = new ProductCollection(products);
        }

        public ProductCollection products { get; private set; }

        public void InitiatePurchase(string productId)
        {
            InitiatePurchase(products.WithID(productId) ?? new Product(productId, false));
        }

        public void InitiatePurchase(Product product)
        {
            if (product == null)
            {
                Debug.LogWarning("Store: no product to purchase");
                return;
            }
            if (!product.availableToPurchase || products.WithID(product.definition.id) == null)
            {
                Debug.Log("Store: " + product.definition.id + " is not sold");
                _listener.OnPurchaseFailed(product, PurchaseFailureReason.ProductUnavailable);
            }
            else if (!TestStore.AllowPurchases)
            {
                Debug.Log("Store: purchase of " + product.definition.id + " declined");
                _listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
            }
            else
            {
                PurchaseProcessingResult result = _listener.ProcessPurchase(new PurchaseEventArgs(product));
                Debug.Log("Store: purchase of " + product.definition.id + " processed: " + result);
            }
        }
    }

    /// <summary>
    /// Test-only hook: the billing stand-in answers unpaid until a test's own call says otherwise.
    /// </summary>
    public static class TestStore
    {
        private static readonly Dictionary<string, ProductMetadata> Prices = new Dictionary<string, ProductMetadata>();

        /// <summary>
        /// When true, a purchase goes through to the listener's ProcessPurchase.
        /// </summary>
        public static bool AllowPurchases;

        /// <summary>
        /// Gives the product with this id a price, seen at once through Product.metadata.
        /// </summary>
        public static void SetPrice(string id, decimal price, string priceString, string currency)
        {
            Prices[id] = new ProductMetadata(price, priceString, currency);
        }

        /// <summary>
        /// No price known and purchases declined again.
        /// </summary>
        public static void Reset()
        {
            Prices.Clear();
            AllowPurchases = false;
        }

        internal static ProductMetadata MetadataFor(string id)
        {
            ProductMetadata metadata;
            return Prices.TryGetValue(id, out metadata) ? metadata : new ProductMetadata(0m, "", "");
        }
    }
}
