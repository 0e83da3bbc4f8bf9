/*
 * Lazy singleton that loads effect prefabs from Resources by name and caches them. Load reads
 * synchronously, then calls onLoaded in the same call, whether or not the load succeeded.
 * GetPrefab only reads the cache and returns null for a name not yet loaded or not found.
 * UnLoadPrefabs empties the cache.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 战斗特效预设（buff、精灵品级光效）的加载与缓存
/// </summary>
public class BattleBuffMgr
{
    private static BattleBuffMgr _instance;

    private readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

    public static BattleBuffMgr Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new BattleBuffMgr();
            }
            return _instance;
        }
    }

    /// <summary>
    /// 已加载的预设，未加载时为空
    /// </summary>
    public GameObject GetPrefab(string name)
    {
        GameObject prefab;
        prefabs.TryGetValue(name, out prefab);
        return prefab;
    }

    /// <summary>
    /// 加载预设后回调（没有这个预设时回调后 GetPrefab 仍为空）
    /// </summary>
    public void Load(string name, Action onLoaded)
    {
        if (!prefabs.ContainsKey(name))
        {
            GameObject prefab = Resources.Load<GameObject>(name);
            // Misses are not cached, so every later Load of the same name tries again and logs
            // again.
            if (prefab == null)
            {
                Debug.LogWarning("没有特效预设：" + name);
            }
            else
            {
                prefabs[name] = prefab;
            }
        }
        if (onLoaded != null)
        {
            onLoaded();
        }
    }

    public void UnLoadPrefabs()
    {
        // After clearing, GetPrefab returns null until Load is called again.
        prefabs.Clear();
    }
}
