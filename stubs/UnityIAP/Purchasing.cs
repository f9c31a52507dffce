// Plain stand-in for Unity IAP's codeless buttons and listener (UnityEngine.Purchasing): no store here.
// It always answers unpaid: a purchase never completes, a restore finds nothing owned.
using System;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UnityEngine.Purchasing
{
    public class Product
    {
        internal Product() { }
    }

    public class IAPButton : MonoBehaviour
    {
        public enum ButtonType { Purchase, Restore }

        [Serializable] public class OnPurchaseCompletedEvent : UnityEvent<Product> { }

        public string productId;
        public ButtonType buttonType = ButtonType.Purchase;
        public OnPurchaseCompletedEvent onPurchaseComplete = new OnPurchaseCompletedEvent();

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
            Debug.Log("IAP: purchase of '" + productId + "' failed: no store here");
        }

        void Restore()
        {
            Debug.Log("IAP: restore found no owned purchase");
        }
    }

    public class IAPListener : MonoBehaviour
    {
        public bool dontDestroyOnLoad = true;

        void OnEnable()
        {
            if (dontDestroyOnLoad) DontDestroyOnLoad(gameObject);
        }
    }
}
