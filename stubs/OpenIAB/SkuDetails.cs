// Stand-in for OpenIAB's SkuDetails: a product as the store lists it, with its price.
namespace OnePF
{
    public class SkuDetails
    {
        public SkuDetails(string sku, string title, string description, string price, string priceValue, string currencyCode)
        {
            Sku = sku;
            Title = title;
            Description = description;
            Price = price;
            PriceValue = priceValue;
            CurrencyCode = currencyCode;
        }

        public string Sku { get; private set; }

        public string Title { get; private set; }

        public string Description { get; private set; }

        // The price as the store shows it, with its currency sign ("HK$8.00").
        public string Price { get; private set; }

        // The price as a number ("8.00").
        public string PriceValue { get; private set; }

        public string CurrencyCode { get; private set; }

        public override string ToString()
        {
            return "[SkuDetails: Sku=" + Sku + ", Price=" + Price + "]";
        }
    }
}
