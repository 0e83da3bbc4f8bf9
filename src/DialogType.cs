/// <summary>
/// 定义弹窗类型
/// </summary>
public enum DialogType
{
    /// <summary>
    /// 交互操作弹窗
    /// </summary>
    PickUp,
    /// <summary>
    /// 影响事件操作弹窗
    /// </summary>
    Undone,
    /// <summary>
    /// 失败提示弹窗
    /// </summary>
    Failure,
    /// <summary>
    /// 成功提示弹窗
    /// </summary>
    Success
}
