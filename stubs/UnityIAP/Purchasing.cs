// Plain stand-in for Unity IAP's codeless buttons and listener (UnityEngine.Purchasing): no store here.
// It always answers unpaid: a purchase fails, a restore finds nothing owned. Only a test's own call
// to IAPButton.SimulatePurchase marks a purchase complete.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UnityEngine.Purchasing
{
    public enum PurchaseFailureReason { PurchasingUnavailable }

    public class ProductDefinition
    {
        public string id { get; private set; }
        public ProductDefinition(string id) { this.id = id; }
    }

    public class Product
    {
        public ProductDefinition definition { get; private set; }
        public string transactionID { get; private set; }
        public string receipt { get; private set; }
        public bool hasReceipt { get { return receipt != null; } }

        internal Product(string id, string transactionID, string receipt)
        {
            definition = new ProductDefinition(id);
            this.transactionID = transactionID;
            this.receipt = receipt;
        }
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

        internal static readonly List<IAPButton> liveButtons = new List<IAPButton>();
        static IAPButton() { Engine.ResetHook += liveButtons.Clear; }

        void OnEnable() { liveButtons.Add(this); }
        void OnDisable() { liveButtons.Remove(this); }

        // Like the codeless button, it answers its own Button's clicks.
        void Start()
        {
            Button button = GetComponent<Button>();
            if (button != null)
            {
                if (buttonType == ButtonType.Restore) button.onClick.AddListener(Restore);
                else button.onClick.AddListener(PurchaseProduct);
            }
        }

        public void PurchaseProduct()
        {
            Debug.Log("IAP: purchase of '" + productId + "' failed: no store here (" + PurchaseFailureReason.PurchasingUnavailable + ")");
            onPurchaseFailed.Invoke(new Product(productId, null, null), PurchaseFailureReason.PurchasingUnavailable);
        }

        void Restore()
        {
            Debug.Log("IAP: restore found no owned purchase");
        }

        /// <summary>Test-only: completes a purchase of productId for live buttons of that product and live listeners.
        /// Nothing in the game, builders or player calls it. Returns how many were told.</summary>
        public static int SimulatePurchase(string productId)
        {
            Debug.Log("IAP: test marks '" + productId + "' purchased");
            Product product = new Product(productId, "test-" + Guid.NewGuid().ToString("N"), "{\"Store\":\"fake\"}");
            int told = 0;
            foreach (IAPButton b in liveButtons.ToArray())
            {
                if (b != null && b.productId == productId) { b.onPurchaseComplete.Invoke(product); told++; }
            }
            foreach (IAPListener l in IAPListener.liveListeners.ToArray())
            {
                if (l != null) { l.onPurchaseComplete.Invoke(product); told++; }
            }
            return told;
        }
    }

    public class IAPListener : MonoBehaviour
    {
        public bool dontDestroyOnLoad = true;
        public IAPButton.OnPurchaseCompletedEvent onPurchaseComplete = new IAPButton.OnPurchaseCompletedEvent();
        public IAPButton.OnPurchaseFailedEvent onPurchaseFailed = new IAPButton.OnPurchaseFailedEvent();

        internal static readonly List<IAPListener> liveListeners = new List<IAPListener>();
        static IAPListener() { Engine.ResetHook += liveListeners.Clear; }

        void OnEnable()
        {
            if (dontDestroyOnLoad) DontDestroyOnLoad(gameObject);
            liveListeners.Add(this);
        }

        void OnDisable() { liveListeners.Remove(this); }
    }
}
