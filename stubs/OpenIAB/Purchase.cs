// Stand-in for OpenIAB's Purchase: a product that was bought and is owned until it is consumed.
namespace OnePF
{
    public class Purchase
    {
        /// <summary>
        /// Only the Sku is kept; OpenIAB's Purchase also carries the order id, token and signature.
        /// </summary>
        internal Purchase(string sku)
        {
            Sku = sku;
        }

        public string Sku { get; private set; }

        public override string ToString()
        {
            return "SKU:" + Sku;
        }
    }
}
