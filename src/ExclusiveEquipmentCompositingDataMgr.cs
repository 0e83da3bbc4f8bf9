/*
 * Loads the recipe asset from Resources on the first access to Instance and answers lookups over
 * its rows. The id list is built on the first request and then reused, so it does not follow later
 * changes to database.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 专属装备打造配置表（Resources/ExclusiveEquipmentCompositingDataMgr）
/// </summary>
public class ExclusiveEquipmentCompositingDataMgr : ScriptableObject
{
    private static ExclusiveEquipmentCompositingDataMgr _instance;

    public List<ExclusiveEquipmentCompositingData> database;

    private List<int> itemIdList;

    public static ExclusiveEquipmentCompositingDataMgr Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = Resources.Load<ExclusiveEquipmentCompositingDataMgr>("ExclusiveEquipmentCompositingDataMgr");
            }
            return _instance;
        }
    }

    /// <summary>
    /// 各行的专属装备id，与 GetDataBase() 同序
    /// </summary>
    public List<int> GetItemIdList()
    {
        if (itemIdList == null)
        {
            itemIdList = new List<int>();
            for (int i = 0; i < database.Count; i++)
            {
                itemIdList.Add(database[i].itemId);
            }
        }
        return itemIdList;
    }

    public List<ExclusiveEquipmentCompositingData> GetDataBase()
    {
        return database;
    }

    /// <summary>
    /// 用图纸打造的那一行，没有时为空
    /// </summary>
    public ExclusiveEquipmentCompositingData GetDataByForgeItem(int forgeItemId)
    {
        // Linear scan; if several rows use the same forge item, the first one wins.
        for (int i = 0; i < database.Count; i++)
        {
            if (database[i].forgeItemId == forgeItemId)
            {
                return database[i];
            }
        }
        return null;
    }
}
