// Stand-in for UnityEngine.Purchasing (Unity IAP's codeless IAPButton and its store): the store answers unpaid - a purchase fails (UserCancelled) a frame later and a restore finds nothing - unless a test marked the product paid with StandInStore.MarkPaid.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UnityEngine.Purchasing
{
    public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }

    public class ProductDefinition
    {
        internal ProductDefinition(string id) { this.id = id; }
        public string id { get; }
    }

    public class Product
    {
        internal Product(string id) { definition = new ProductDefinition(id); }
        public ProductDefinition definition { get; }
    }

    // Stand-in helper (not Unity API), for tests only: nothing else marks a product paid.
    public static class StandInStore
    {
        internal static readonly HashSet<string> s_Paid = new HashSet<string>();
        static StandInStore() => EngineHost.Resetting += s_Paid.Clear;

        // For tests only: from now on the store completes purchases and restores of this product.
        public static void MarkPaid(string productId) => s_Paid.Add(productId);
    }

    public class IAPButton : MonoBehaviour
    {
        public enum ButtonType { Purchase, Restore }
        [Serializable] public class OnPurchaseCompletedEvent : UnityEvent<Product> { }
        [Serializable] public class OnPurchaseFailedEvent : UnityEvent<Product, PurchaseFailureReason> { }

        public string productId;
        public ButtonType buttonType = ButtonType.Purchase;
        public OnPurchaseCompletedEvent onPurchaseComplete = new OnPurchaseCompletedEvent();
        public OnPurchaseFailedEvent onPurchaseFailed = new OnPurchaseFailedEvent();

        void Start()
        {
            Button button = GetComponent<Button>();
            if (button != null) button.onClick.AddListener(buttonType == ButtonType.Purchase ? (UnityAction)PurchaseProduct : Restore);
        }

        public void PurchaseProduct()
        {
            Debug.Log("IAPButton: purchase " + productId);
            StandInQueue.Later(() =>
            {
                if (this == null) return;
                if (StandInStore.s_Paid.Contains(productId)) Complete();
                else onPurchaseFailed.Invoke(new Product(productId), PurchaseFailureReason.UserCancelled);
            });
        }

        // Completes every live purchase button whose product is paid.
        void Restore()
        {
            Debug.Log("IAPButton: restore");
            StandInQueue.Later(() =>
            {
                foreach (IAPButton b in EngineHost.AllGameObjects.SelectMany(g => g.GetComponents<IAPButton>()).ToArray())
                    if (b.buttonType == ButtonType.Purchase && StandInStore.s_Paid.Contains(b.productId)) b.Complete();
            });
        }

        void Complete() => onPurchaseComplete.Invoke(new Product(productId));
    }
}
