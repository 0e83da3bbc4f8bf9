/// <summary>
/// 充值类型
/// </summary>
public enum PayType
{
    Gold = 0,//通过金币钻石直接兑换道具
    Diamond = 1,//用钻石充钱
}
