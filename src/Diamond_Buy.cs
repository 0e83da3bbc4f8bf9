/// <summary>
/// 钻石充值商品（3078-3080）：购买后获得 Diamond 钻石
/// </summary>
public class Diamond_Buy : DiamondGift
{
}
