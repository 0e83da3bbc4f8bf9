/// <summary>
/// 转换之果（3104），果实兑换用的货币
/// </summary>
public class ConversionFruit : Item
{
}
