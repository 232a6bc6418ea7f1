// Stand-in for Unity IAP (UnityEngine.Purchasing): the store answers unpaid; only a test's own call lets the next purchase through.
using System.Collections.Generic;
using Newtonsoft.Json;

namespace UnityEngine.Purchasing
{
    public enum PurchaseFailureReason
    {
        PaymentDeclined
    }

    public enum InitializationFailureReason
    {
        PurchasingUnavailable
    }

    public enum ProductType
    {
        Consumable,
        NonConsumable
    }

    public enum PurchaseProcessingResult
    {
        Complete
    }

    public class ProductDefinition
    {
        public string id;
    }

    public class ProductMetadata
    {
        public decimal localizedPrice;
        public string isoCurrencyCode;
    }

    public class Product
    {
        public ProductDefinition definition;
        public ProductMetadata metadata;
        public string receipt;
        public string transactionID;
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct;
    }

    public interface IExtensionProvider
    {
    }

    public interface IStoreController
    {
        void InitiatePurchase(string productId);
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product p, PurchaseFailureReason reason);
    }

    public interface IPurchasingModule
    {
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance()
        {
            return new StandardPurchasingModule();
        }
    }

    public class ConfigurationBuilder
    {
        public static ConfigurationBuilder Instance(IPurchasingModule module)
        {
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            return this;
        }
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            listener.OnInitialized(new StandinStore(listener), null);
        }
    }

    /// <summary>
    /// The store the game buys through. Every purchase is declined unless a test has called
    /// AllowNextPurchase, which lets exactly one through with a fresh transaction id and receipt.
    /// </summary>
    public class StandinStore : IStoreController
    {
        private static bool _allowNext;
        private static readonly HashSet<string> _completed = new HashSet<string>();
        private readonly IStoreListener _listener;

        internal StandinStore(IStoreListener listener)
        {
            _listener = listener;
        }

        public static void AllowNextPurchase()
        {
            _allowNext = true;
        }

        /// <summary>True for a transaction this store completed.</summary>
        public static bool IsCompleted(string transactionId)
        {
            return _completed.Contains(transactionId);
        }

        public void InitiatePurchase(string productId)
        {
            var product = new Product
            {
                definition = new ProductDefinition { id = productId },
                metadata = new ProductMetadata { localizedPrice = 0.99m, isoCurrencyCode = "USD" }
            };
            if (!_allowNext)
            {
                _listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                return;
            }
            _allowNext = false;
            product.transactionID = "local." + (_completed.Count + 1);
            _completed.Add(product.transactionID);
            var payload = JsonConvert.SerializeObject(new { json = JsonConvert.SerializeObject(new { orderId = product.transactionID, productId }), signature = "local" });
            product.receipt = JsonConvert.SerializeObject(new { Store = "GooglePlay", TransactionID = product.transactionID, Payload = payload });
            _listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
        }
    }
}
