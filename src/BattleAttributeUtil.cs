/// <summary>
/// 精灵领域（属性）的工具方法
/// </summary>
public static class BattleAttributeUtil
{
    /// <summary>
    /// 领域图标的精灵图名
    /// </summary>
    public static string GetIconName(BattleAttribute attribute)
    {
        return AttIconName.names[attribute];
    }
}
