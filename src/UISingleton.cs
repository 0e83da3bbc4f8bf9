/*
 * Each construction overwrites _instance, so Instance refers to the most recently created panel
 * until a subclass nulls it in OnDestroy.
 */
using UnityEngine;

/// <summary>
/// 界面单例基类：实例随面板创建而登记，面板关闭销毁后为空；root 为面板显示隐藏的根节点
/// </summary>
public class UISingleton<T> : MonoBehaviour where T : UISingleton<T>
{
    protected static T _instance;

    public GameObject root;

    public static T Instance
    {
        get
        {
            return _instance;
        }
    }

    protected UISingleton()
    {
        _instance = (T)this;
    }
}
