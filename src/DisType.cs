/// <summary>
/// 断线类型
/// </summary>
public enum DisType 
{
    /// <summary>
    /// 异常
    /// </summary>
    Exception,
    /// <summary>
    /// 断开连接
    /// </summary>
    Disconnect
}
