// Stand-in for GooglePay, the game's billing wrapper around OpenIAB (a plug-in of its own, not among the
// game's files) that OpenIABHandler calls: it hands each call on to OpenIAB with Google Play as the store.
using System.Collections.Generic;
using OnePF;

public static class GooglePay
{
    // Gives a product the name it has in another store. The stand-in's store knows every product by the
    // game's own name, so there is nothing to map.
    public static void MapSku(string sku, string storeName, string storeSku)
    {
    }

    public static void Init(string publicKey)
    {
        Options options = new Options();
        options.storeKeys = new Dictionary<string, string> { { OpenIAB_Android.STORE_GOOGLE, publicKey } };
        OpenIAB.init(options);
    }

    public static void PurchaseProduct(string sku, string developerPayload)
    {
        OpenIAB.purchaseProduct(sku, developerPayload);
    }

    public static void QueryInventory()
    {
        OpenIAB.queryInventory();
    }
}
