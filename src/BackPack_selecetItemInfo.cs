/// <summary>
/// 背包选择精灵界面的一行：名字、等级、领域、血量和异常状态（与 ChangePkmItem 相同）
/// </summary>
public class BackPack_selecetItemInfo : ChangePkmItem
{
}
