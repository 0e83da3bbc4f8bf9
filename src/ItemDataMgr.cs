/*
 * GetData scans database linearly and returns the first row with the id, or null when no row has
 * it.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 道具表（Resources/ItemDataMgr）
/// </summary>
public class ItemDataMgr : ScriptableObject
{
    public List<ItemDataInDB> database;

    public ItemDataInDB GetData(int id)
    {
        return database.Find(d => d.hashId == id);
    }
}
