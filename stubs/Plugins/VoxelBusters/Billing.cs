// Stand-in for VoxelBusters Cross-Platform Native Plugins' billing (VoxelBusters.NativePlugins): no store
// is reached, so product requests fail and purchases are answered as failed (unpaid). Only a test may
// stock the store (TestStore) and let its purchases succeed (TestPurchasesSucceed).
using System;
using System.Collections.Generic;

namespace VoxelBusters.NativePlugins
{
    public class PlatformID
    {
        public string Value { get; private set; }

        public static PlatformID Android(string value) => new PlatformID { Value = value };
    }

    public class BillingProduct
    {
        public string Name { get; private set; }
        public bool IsConsumable { get; private set; }
        public string ProductIdentifier { get; set; }
        public float Price { get; set; }
        public string CurrencyCode { get; set; }

        /// <summary>A product known by its store identifier (the first platform id given).</summary>
        public static BillingProduct Create(string name, bool isConsumable, params PlatformID[] platformIDs) =>
            new BillingProduct { Name = name, IsConsumable = isConsumable, ProductIdentifier = platformIDs.Length > 0 ? platformIDs[0].Value : name };
    }

    public enum eBillingTransactionState { PURCHASED, FAILED, RESTORED, REFUNDED }

    public enum eBillingTransactionVerificationState { NOT_CHECKED, SUCCESS, FAILED }

    public class BillingTransaction
    {
        public string ProductIdentifier { get; internal set; }
        public string TransactionIdentifier { get; internal set; }
        public string TransactionReceipt { get; internal set; }
        public string RawPurchaseData { get; internal set; }
        public eBillingTransactionState TransactionState { get; internal set; }
        public eBillingTransactionVerificationState VerificationState { get; internal set; }
    }

    public class Billing
    {
        public delegate void RequestForBillingProductsCompletion(BillingProduct[] products, string error);
        public delegate void BuyProductCompletion(BillingTransaction transaction);

        public static event RequestForBillingProductsCompletion DidFinishRequestForBillingProductsEvent;
        public static event BuyProductCompletion DidFinishProductPurchaseEvent;

        /// <summary>The products the store sells, by identifier; empty unless a test stocks it.</summary>
        public static readonly Dictionary<string, BillingProduct> TestStore = new Dictionary<string, BillingProduct>();

        /// <summary>Whether purchases of stocked products succeed; false unless a test sets it.</summary>
        public static bool TestPurchasesSucceed;

        readonly HashSet<string> owned = new HashSet<string>();

        /// <summary>Answers the requested products the store sells, or an error when it sells none of them.</summary>
        public void RequestForBillingProducts(BillingProduct[] products)
        {
            var found = new List<BillingProduct>();
            foreach (var product in products)
                if (product?.ProductIdentifier != null && TestStore.TryGetValue(product.ProductIdentifier, out var stocked)) found.Add(stocked);
            if (found.Count == 0) DidFinishRequestForBillingProductsEvent?.Invoke(null, "The store is not available.");
            else DidFinishRequestForBillingProductsEvent?.Invoke(found.ToArray(), null);
        }

        /// <summary>True for a non-consumable product already bought.</summary>
        public bool IsProductPurchased(string productIdentifier) => owned.Contains(productIdentifier);

        public void BuyProduct(BillingProduct product)
        {
            var transaction = new BillingTransaction
            {
                ProductIdentifier = product.ProductIdentifier,
                TransactionState = eBillingTransactionState.FAILED,
                VerificationState = eBillingTransactionVerificationState.FAILED,
            };
            if (TestPurchasesSucceed && TestStore.ContainsKey(product.ProductIdentifier))
            {
                transaction.TransactionState = eBillingTransactionState.PURCHASED;
                transaction.VerificationState = eBillingTransactionVerificationState.SUCCESS;
                transaction.TransactionIdentifier = Guid.NewGuid().ToString("N");
                transaction.TransactionReceipt = "test-receipt-" + transaction.TransactionIdentifier;
                transaction.RawPurchaseData = product.ProductIdentifier + ":" + transaction.TransactionIdentifier;
                if (!product.IsConsumable) owned.Add(product.ProductIdentifier);
            }
            DidFinishProductPurchaseEvent?.Invoke(transaction);
        }
    }

    public static class NPBinding
    {
        public static Billing Billing { get; } = new Billing();
    }
}
