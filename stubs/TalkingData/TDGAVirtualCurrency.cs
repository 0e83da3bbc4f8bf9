// Stand-in for TalkingData's TDGAVirtualCurrency: reports of real-money top-ups to the analytics. Nothing is
// recorded here.
public static class TDGAVirtualCurrency
{
    public static void OnChargeRequest(string orderId, string iapId, double currencyAmount, string currencyType, double virtualCurrencyAmount, string paymentType)
    {
    }

    public static void OnChargeSuccess(string orderId)
    {
    }
}
