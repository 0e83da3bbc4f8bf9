// Stand-in for OpenIAB's OpenIABEventManager: the object that receives the store's answers and raises them
// as these events. The store answers on a later frame, as the device's store does: each answer is
// delivered on the first frame after it was sent. Some events are never raised by the stand-in's store.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace OnePF
{
    public class OpenIABEventManager : MonoBehaviour
    {
        public static event Action billingSupportedEvent;

        public static event Action<string> billingNotSupportedEvent;

        public static event Action<Inventory> queryInventorySucceededEvent;

        public static event Action<string> queryInventoryFailedEvent;

        public static event Action<Purchase> purchaseSucceededEvent;

        public static event Action<int, string> purchaseFailedEvent;

        public static event Action<Purchase> consumePurchaseSucceededEvent;

        public static event Action<string> consumePurchaseFailedEvent;

        public static event Action<string> restoreFailedEvent;

        public static event Action restoreSucceededEvent;

        public static event Action<string> transactionRestoredEvent;

        // Not in OpenIAB itself: the game's billing wrapper adds it for other answers of the store.
        public static event Action<string> otherPurchaseEvent;

        private readonly Queue<Action> m_Answers = new Queue<Action>();

        internal void BillingSupported()
        {
            Send(() => billingSupportedEvent?.Invoke());
        }

        internal void QueryInventorySucceeded(Inventory inventory)
        {
            Send(() => queryInventorySucceededEvent?.Invoke(inventory));
        }

        internal void PurchaseSucceeded(Purchase purchase)
        {
            Send(() => purchaseSucceededEvent?.Invoke(purchase));
        }

        internal void PurchaseFailed(int errorCode, string message)
        {
            Send(() => purchaseFailedEvent?.Invoke(errorCode, message));
        }

        internal void ConsumePurchaseSucceeded(Purchase purchase)
        {
            Send(() => consumePurchaseSucceededEvent?.Invoke(purchase));
        }

        internal void ConsumePurchaseFailed(string error)
        {
            Send(() => consumePurchaseFailedEvent?.Invoke(error));
        }

        internal void RestoreSucceeded()
        {
            Send(() => restoreSucceededEvent?.Invoke());
        }

        private void Send(Action answer)
        {
            m_Answers.Enqueue(answer);
        }

        // Answers sent while these are handled wait for the next frame.
        private void Update()
        {
            for (int n = m_Answers.Count; n > 0; n--)
            {
                m_Answers.Dequeue()();
            }
        }
    }
}
