// Stand-in for Unity IAP (UnityEngine.Purchasing): the store answers every purchase unpaid.
using System;
using UnityEngine.Events;

namespace UnityEngine.Purchasing
{
    public class ProductDefinition
    {
        public string id { get; }

        public ProductDefinition(string id)
        {
            this.id = id;
        }
    }

    public class Product
    {
        public ProductDefinition definition { get; }
        public string receipt { get; }

        public Product(string id, string receipt)
        {
            definition = new ProductDefinition(id);
            this.receipt = receipt;
        }
    }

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

    public class IAPButton : MonoBehaviour
    {
        [Serializable]
        public class OnPurchaseCompletedEvent : UnityEvent<Product>
        {
        }

        [Serializable]
        public class OnPurchaseFailedEvent : UnityEvent<Product, PurchaseFailureReason>
        {
        }

        public class IAPButtonStoreManager
        {
            public static IAPButtonStoreManager Instance { get; } = new IAPButtonStoreManager();

            public void WTF()
            {
            }
        }

        public string productId;
        public OnPurchaseCompletedEvent onPurchaseComplete = new OnPurchaseCompletedEvent();
        public OnPurchaseFailedEvent onPurchaseFailed = new OnPurchaseFailedEvent();

        public void PurchaseProduct()
        {
            Debug.Log("IAP: purchase of " + productId + " declined, the store answers unpaid");
            // Fails at once with no receipt, while Unity IAP's button starts a store purchase and
            // raises onPurchaseComplete or onPurchaseFailed when the store answers.
            onPurchaseFailed.Invoke(new Product(productId, null), PurchaseFailureReason.PaymentDeclined);
        }
    }
}
