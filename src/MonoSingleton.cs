/*
 * Base for manager components whose Instance is the subclass object constructed last; it stays
 * null before that.
 */
using UnityEngine;

/// <summary>
/// 管理器单例基类：实例随组件创建而登记，销毁后为空
/// </summary>
public class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
{
    protected static T _instance;

    public static T Instance
    {
        get
        {
            return _instance;
        }
    }

    /// <summary>
    /// Registers in the constructor; subclasses such as FruitLandMgr clear it in OnDestroy.
    /// </summary>
    protected MonoSingleton()
    {
        _instance = (T)this;
    }
}
