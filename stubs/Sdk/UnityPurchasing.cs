// Stand-in for Unity IAP (UnityEngine.Purchasing): the store answers unpaid; only a test's own call lets the next purchase through.
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace UnityEngine.Purchasing
{
    public enum PurchaseFailureReason
    {
        PaymentDeclined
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

    /// <summary>
    /// The store the game buys through. Every purchase is declined unless a test has called
    /// AllowNextPurchase, which lets exactly one through with a fresh transaction id and receipt.
    /// </summary>
    public static class StandinStore
    {
        private static bool _allowNext;
        private static readonly HashSet<string> _completed = new HashSet<string>();

        public static void AllowNextPurchase()
        {
            _allowNext = true;
        }

        /// <summary>True for a transaction this store completed.</summary>
        public static bool IsCompleted(string transactionId)
        {
            return _completed.Contains(transactionId);
        }

        public static void Purchase(string sku, Action<Product> onComplete, Action<Product, PurchaseFailureReason> onFailed)
        {
            var product = new Product
            {
                definition = new ProductDefinition { id = sku },
                metadata = new ProductMetadata { localizedPrice = 0.99m, isoCurrencyCode = "USD" }
            };
            if (!_allowNext)
            {
                onFailed(product, PurchaseFailureReason.PaymentDeclined);
                return;
            }
            _allowNext = false;
            product.transactionID = "local." + (_completed.Count + 1);
            _completed.Add(product.transactionID);
            var payload = JsonConvert.SerializeObject(new { json = JsonConvert.SerializeObject(new { orderId = product.transactionID, productId = sku }), signature = "local" });
            product.receipt = JsonConvert.SerializeObject(new { Store = "GooglePlay", TransactionID = product.transactionID, Payload = payload });
            onComplete(product);
        }
    }
}
