using System;
using UnityEngine;

/// <summary>
/// 资源包加载：按资源名从 Resources 取出预制体并实例化后回调
/// </summary>
public class LoadResourceManager
{
    private static LoadResourceManager _instance;

    public static LoadResourceManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new LoadResourceManager();
            }
            return _instance;
        }
    }

    /// <summary>
    /// 加载资源包 bundleName 里的 assetName，实例化后回调；找不到时不回调并记录警告
    /// </summary>
    public void LoadObject(string bundleName, string assetName, Action<GameObject> callback)
    {
        GameObject prefab = Resources.Load<GameObject>(assetName);
        if (prefab == null)
        {
            Debug.LogWarning("资源不存在：" + bundleName + "/" + assetName);
            return;
        }
        GameObject go = (GameObject)UnityEngine.Object.Instantiate(prefab);
        go.name = assetName;
        if (callback != null)
        {
            callback(go);
        }
    }
}
