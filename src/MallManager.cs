/*
 * Answers shop queries from a MallTable asset loaded from Resources on first use. GetItemsByGroup
 * builds a new list of the items for one tab, and GetMallByItemId finds the row that sells an
 * item.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 商城管理：读取商城表，按分页给出道具
/// </summary>
public class MallManager : MonoSingleton<MallManager>
{
    public class MallTable : ScriptableObject
    {
        public List<Mall> database = new List<Mall>();
    }

    private MallTable m_Table;

    private MallTable Table
    {
        get
        {
            if (m_Table == null)
            {
                m_Table = Resources.Load<MallTable>("MallTable");
            }
            return m_Table;
        }
    }

    /// <summary>
    /// 这一页卖的道具（表中顺序）
    /// </summary>
    public List<Item> GetItemsByGroup(Mall.GroupType group)
    {
        List<Item> result = new List<Item>();
        List<Mall> rows = Table.database;
        for (int i = 0; i < rows.Count; i++)
        {
            if (rows[i].group == group)
            {
                Item item = rows[i].GetItem();
                // Rows whose item cannot be resolved are skipped, so the list can be shorter than
                // the tab's rows.
                if (item != null)
                {
                    result.Add(item);
                }
            }
        }
        return result;
    }

    public Mall GetMallByItemId(int itemId)
    {
        List<Mall> rows = Table.database;
        for (int i = 0; i < rows.Count; i++)
        {
            // The first matching row wins, so an item listed on several tabs returns only its
            // earliest row; null when there is none.
            if (rows[i].itemId == itemId)
            {
                return rows[i];
            }
        }
        return null;
    }
}
