/// <summary>
/// 应用常量：充值统计用的货币类型和支付方式
/// </summary>
public static class AppConst
{
    /// <summary>
    /// Const strings are copied into each caller at compile time.
    /// </summary>
    public const string currencyType = "HKD";
    public const string paymentType = "GooglePlay";
}
