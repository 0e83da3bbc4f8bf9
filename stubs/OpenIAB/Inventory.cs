// Stand-in for OpenIAB's Inventory: what the store answers to a query: the owned purchases and the products.
using System.Collections.Generic;

namespace OnePF
{
    public class Inventory
    {
        private readonly List<Purchase> m_Purchases;

        private readonly List<SkuDetails> m_Skus;

        internal Inventory(List<Purchase> purchases, List<SkuDetails> skus)
        {
            m_Purchases = purchases;
            m_Skus = skus;
        }

        public List<Purchase> GetAllPurchases()
        {
            return new List<Purchase>(m_Purchases);
        }

        public List<SkuDetails> GetAllAvailableSkus()
        {
            return new List<SkuDetails>(m_Skus);
        }

        public override string ToString()
        {
            return "{purchases: " + m_Purchases.Count + ", skus: " + m_Skus.Count + "}";
        }
    }
}
