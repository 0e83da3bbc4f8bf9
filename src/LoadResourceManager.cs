/*
 * Turns a bundle name and an asset name into an instantiated GameObject handed to a callback. It
 * first tries Resources by asset name and instantiates synchronously. Only when that fails does it
 * ask ABundleLoad for the asset from the named bundle. The single instance is created on first
 * access.
 */
using System;
using UnityEngine;

/// <summary>
/// 资源包加载：按资源名从 Resources 取出预制体并实例化后回调；不在 Resources 下的从资源包（ABundleLoad）加载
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
    /// 加载资源包 bundleName 里的 assetName，实例化后回调；找不到时不回调（ABundleLoad 记录警告）
    /// </summary>
    public void LoadObject(string bundleName, string assetName, Action<GameObject> callback)
    {
        GameObject prefab = Resources.Load<GameObject>(assetName);
        if (prefab == null)
        {
            // 不在 Resources 下：从资源包加载，加载失败（回调 null）时不回调
            MonoSingleton<ABundleLoad>.Instance.LoadABundleByName(bundleName, assetName, go =>
            {
                if (go != null && callback != null)
                {
                    callback(go);
                }
            });
            return;
        }
        GameObject go = UnityEngine.Object.Instantiate(prefab);
        // Renaming drops Unity's "(Clone)" suffix, so the object is named after the asset.
        go.name = assetName;
        if (callback != null)
        {
            callback(go);
        }
    }
}
