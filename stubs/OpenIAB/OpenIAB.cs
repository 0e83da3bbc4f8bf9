// Stand-in for OpenIAB's OpenIAB: the billing API, over a store where nothing is paid. Billing is supported,
// the store lists the product it sells (its console's listing: the first diamond pack at HK$8.00), nothing
// is owned, and every purchase fails; only a test's own call makes one purchase succeed
// (ApprovePurchaseForTest). The answers come as
// OpenIABEventManager's events on a later frame. The store's state lasts one run of the engine: it starts
// empty again once EngineLoop.Reset has removed the event manager's object.
using System.Collections.Generic;
using UnityEngine;

namespace OnePF
{
    public static class OpenIAB
    {
        // The answer to a purchase that is not paid: IabHelper's BILLING_RESPONSE_RESULT_ERROR.
        private const int PurchaseNotPaidCode = 6;

        private static readonly List<Purchase> s_Owned = new List<Purchase>();

        // The products as the store's console lists them.
        private static readonly SkuDetails[] s_Products = { new SkuDetails("fr_diamond_item1", "68 diamonds", "68 diamonds", "HK$8.00", "8.00", "HKD") };

        private static readonly List<string> s_Approved = new List<string>();

        private static OpenIABEventManager s_Manager;

        // The event manager of this run of the engine; a new run starts with an empty store.
        private static OpenIABEventManager Manager()
        {
            if (s_Manager == null)
            {
                s_Owned.Clear();
                s_Approved.Clear();
                GameObject go = new GameObject("OpenIABEventManager");
                Object.DontDestroyOnLoad(go);
                s_Manager = go.AddComponent<OpenIABEventManager>();
            }
            return s_Manager;
        }

        // For tests: the next purchase of this product succeeds (once). Nothing else makes a purchase succeed.
        public static void ApprovePurchaseForTest(string sku)
        {
            Manager();
            s_Approved.Add(sku);
        }

        public static void init(Options options)
        {
            Manager().BillingSupported();
        }

        public static void queryInventory()
        {
            Manager().QueryInventorySucceeded(new Inventory(new List<Purchase>(s_Owned), new List<SkuDetails>(s_Products)));
        }

        public static void purchaseProduct(string sku, string developerPayload)
        {
            OpenIABEventManager m = Manager();
            // Unlike OpenIAB, no store's purchase screen opens; only a product a test has approved
            // is bought.
            if (s_Approved.Remove(sku))
            {
                Purchase purchase = new Purchase(sku);
                s_Owned.Add(purchase);
                m.PurchaseSucceeded(purchase);
            }
            else
            {
                m.PurchaseFailed(PurchaseNotPaidCode, "Purchase failed: no payment can be made here");
            }
        }

        public static void consumeProduct(Purchase purchase)
        {
            OpenIABEventManager m = Manager();
            if (s_Owned.Remove(purchase))
            {
                m.ConsumePurchaseSucceeded(purchase);
            }
            else
            {
                m.ConsumePurchaseFailed("Error: " + purchase.Sku + " is not owned");
            }
        }

        // Restores the products that were bought once for ever; this store sells none.
        public static void restoreTransactions()
        {
            Manager().RestoreSucceeded();
        }
    }
}
