/// <summary>
/// 这个枚举标记,用来标记用户是做的登录操作还是开始游戏 
/// 用来区分是否收fix全屏处理
/// </summary>
public enum OperaType
{
    /// <summary>
    /// 不知道什么操作类型
    /// </summary>
    None,
    /// <summary>
    /// 登录操作
    /// </summary>
    LoginReq,
    /// <summary>
    /// 开始游戏
    /// </summary>
    StartReq,
    /// <summary>
    /// . 继续游戏
    /// </summary>
    ContinueReq
}
