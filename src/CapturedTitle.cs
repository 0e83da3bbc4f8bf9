/// <summary>
/// 获得新精灵提示框的标题
/// </summary>
public enum CapturedTitle
{
    None,               //  普通
    GetCeleMonster,     //  获得天罡精灵
    CapANewPkm,         //  捕获新精灵
    GetANewPkm,         //  获得新精灵（兑换、交换）
}
