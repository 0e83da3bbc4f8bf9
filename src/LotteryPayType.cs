/// <summary>
/// 许愿支付类型
/// </summary>
public enum LotteryPayType
{
    undefind=0,
    Gold=1,
    Diamond=2,
}
