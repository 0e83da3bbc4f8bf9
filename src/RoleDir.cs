using UnityEngine;

/// <summary>
/// 定义角色的方向
/// </summary>
public enum RoleDir
{
    /// <summary>
    /// 初始情况
    /// </summary>
    nullDir = 0,
    /// <summary>
    /// 上
    /// </summary>
    up,
    /// <summary>
    /// 下
    /// </summary>
    down,
    /// <summary>
    /// 左
    /// </summary>
    left,
    /// <summary>
    /// 右
    /// </summary>
    right
}
