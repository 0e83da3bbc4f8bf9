/*
 * Keeps the player's fruit land as JSON in PlayerPrefs, loading it lazily on first access and
 * writing it back on planting, sync, release and destruction. Other code gets the land through
 * FindFruitLandData and plants through toPlant, which checks the land, the item and the plot
 * before spending one seed. OnUpdate saves and reports back a frame later.
 */
using System;
using System.Collections;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// 果实地管理：保存玩家的果实地（PlayerPrefs），种植、同步；离开地图区域时释放（保存）
/// </summary>
public class FruitLandMgr : MonoSingleton<FruitLandMgr>
{
    private const string SaveKey = "FruitLandData";
    private const string TipPlanted = "k253";       //种下了种子
    private const string TipOccupied = "k254";      //这块地已经种了东西

    /// <summary>
    /// Null until Land is read; Save skips writing while it is null, so data that was never loaded
    /// does not overwrite the stored save.
    /// </summary>
    private FruitLandData m_Land;

    private FruitLandData Land
    {
        get
        {
            if (m_Land == null)
            {
                string json = PlayerPrefs.GetString(SaveKey, string.Empty);
                // A missing or empty saved string yields a fresh default FruitLandData.
                m_Land = string.IsNullOrEmpty(json) ? new FruitLandData() : JsonConvert.DeserializeObject<FruitLandData>(json);
            }
            return m_Land;
        }
    }

    /// <summary>
    /// 取得玩家的果实地，没有管理器时为空
    /// </summary>
    public static void FindFruitLandData(out FruitLandData land)
    {
        land = Instance != null ? Instance.Land : null;
    }

    /// <summary>
    /// 同步果实地数据，下一帧回调：cb(true) 表示失败
    /// </summary>
    public static void OnUpdate(Action<bool> cb)
    {
        if (Instance == null)
        {
            // Without a manager the callback runs synchronously, before OnUpdate returns.
            cb(true);
            return;
        }
        Instance.StartCoroutine(Instance.DoUpdate(cb));
    }

    private IEnumerator DoUpdate(Action<bool> cb)
    {
        Save();
        // The one-frame wait makes the false callback arrive only after OnUpdate has returned.
        yield return null;
        cb(false);
    }

    /// <summary>
    /// 在地块 plotName 上种下种子 itemId
    /// </summary>
    public void toPlant(int itemId, string plotName, FruitLandData land)
    {
        GetAwardsManager tips = MonoSingleton<GetAwardsManager>.Instance;
        // Checks run in this order, and each failure stops before anything is spent: missing or
        // locked land, an item that is not a seed (logged, no tip), then an occupied plot.
        if (land == null || !land.unlocked)
        {
            tips.SetMallTips(Localization.Get("k230"));
            return;
        }
        FruitSeed seed = MonoSingleton<ItemMgr>.Instance.GetItem(itemId) as FruitSeed;
        if (seed == null)
        {
            Debug.LogWarning("[Error] 不是种子, itemId = " + itemId);
            return;
        }
        if (land.plants.ContainsKey(plotName))
        {
            tips.SetMallTips(Localization.Get(TipOccupied));
            return;
        }
        // The plot records the seed's item id; then one seed is removed from the bag and the land
        // is saved.
        land.plants[plotName] = itemId;
        DataManager.I.currData.UpdateItemAmount(itemId, -1);
        Save();
        tips.SetMallTips(string.Format(Localization.Get(TipPlanted), seed.GetName()));
    }

    /// <summary>
    /// 离开果实地所在区域时调用：保存数据
    /// </summary>
    public void Release()
    {
        Save();
    }

    private void Save()
    {
        if (m_Land != null)
        {
            PlayerPrefs.SetString(SaveKey, JsonConvert.SerializeObject(m_Land));
            PlayerPrefs.Save();
        }
    }

    private void OnDestroy()
    {
        // Saving here keeps plantings made since the last save when the manager is destroyed.
        Save();
        _instance = null;
    }
}
