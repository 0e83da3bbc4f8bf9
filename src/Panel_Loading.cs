using UnityEngine;

/// <summary>
/// 切换场景时的加载界面，bUse 表示正在使用
/// </summary>
public class Panel_Loading : MonoBehaviour
{
    public bool bUse;
}
