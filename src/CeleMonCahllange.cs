/// <summary>
/// 各天罡精灵的精灵编号（第二版本的前七只换为新精灵）
/// </summary>
public static class CeleMonCahllange
{
    /// <summary>
    /// Each of the first seven ids calls InstanceHolder.IsVersion2() on every read and picks one of
    /// two fixed ids. So the result follows that check at the moment of access, not a value fixed
    /// at startup.
    /// </summary>
    public static int WoodId
    {
        get { return InstanceHolder.IsVersion2() ? 10155 : 10073; }
    }

    public static int WaterId
    {
        get { return InstanceHolder.IsVersion2() ? 10156 : 10070; }
    }

    public static int WindId
    {
        get { return InstanceHolder.IsVersion2() ? 10153 : 10071; }
    }

    public static int FireId
    {
        get { return InstanceHolder.IsVersion2() ? 10159 : 10072; }
    }

    public static int MachineId
    {
        get { return InstanceHolder.IsVersion2() ? 10154 : 10089; }
    }

    public static int ThunderId
    {
        get { return InstanceHolder.IsVersion2() ? 10158 : 10108; }
    }

    public static int SoilId
    {
        get { return InstanceHolder.IsVersion2() ? 10157 : 10127; }
    }

    /// <summary>
    /// The remaining four are compile-time constants, the same under either branch.
    /// </summary>
    public const int WrestleId = 10178;

    public const int LightId = 10191;

    public const int DarkId = 10207;

    public const int TimeSpaceId = 10209;
}
