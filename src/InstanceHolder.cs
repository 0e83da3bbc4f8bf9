/// <summary>
/// 发行版本：第二版使用另一套登录背景与活动
/// </summary>
public static class InstanceHolder
{
    /// <summary>
    /// Fixed at 1, so with this value IsVersion2 returns false.
    /// </summary>
    private const int Version = 1;

    public static bool IsVersion2()
    {
        return Version == 2;
    }
}
