/// <summary>
/// 房间状态
/// </summary>
public static class RoomState
{
    /// <summary>
    /// 房间外
    /// </summary>
    public const int NotInRoom = -1;
    /// <summary>
    /// 房间中
    /// </summary>
    public const int InRoom = 0;
    public const int Ready = 1;
    public const int LookUp = 2;
    public const int SendGift = 3;
    public const int InBattle = 4;
}
