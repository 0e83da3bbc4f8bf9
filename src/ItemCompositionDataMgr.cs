/*
 * Builds the lists that the backpack crafting mode reads, using the crafting asset and the current
 * save. InitList must run before the getters; it clears and refills the same list objects, and the
 * getters hand out those live lists. comData, openTypes and openMaterials follow the asset's row
 * order, and page 1 holds the same ItemData objects as comData. Amounts are read once, when
 * InitList runs.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 背包调合模式的数据（挂在背包界面上）：可调合的道具、开启条件和各页显示的道具
/// </summary>
public class ItemCompositionDataMgr : MonoBehaviour
{
    /// <summary>
    /// Only pages 1 and 2 are filled; the other seven stay empty.
    /// </summary>
    private const int PageCount = 9;
    private const int ComposePage = 1;      //可调合的道具
    private const int MaterialPage = 2;     //调合材料

    private List<List<ItemData>> items = new List<List<ItemData>>();
    private List<ItemData> comData = new List<ItemData>();
    private List<int> openTypes = new List<int>();
    private List<string> openMaterials = new List<string>();

    public void InitList()
    {
        ItemCompositionData data = Resources.Load<ItemCompositionData>("ItemCompositionData");
        GameData gd = DataManager.I.currData;
        items.Clear();
        comData.Clear();
        openTypes.Clear();
        openMaterials.Clear();
        for (int i = 0; i < PageCount; i++)
        {
            items.Add(new List<ItemData>());
        }

        List<int> materialIds = new List<int>();
        for (int i = 0; i < data.dataList.Count; i++)
        {
            ItemComposition row = data.dataList[i];
            comData.Add(new ItemData() { hashId = row.successItemID, amount = gd.GetItemAmount(row.successItemID, false) });
            openTypes.Add(row.openConditionsType);
            openMaterials.Add(row.openConditionsMaterials);
            // Materials are gathered across all rows without repeats, in first-seen order, and ids
            // of 0 or less are skipped. For example, rows (5, 7, 0) and (7, 9, 0) give 5, 7, 9.
            foreach (int id in new int[] { row.itemID1, row.itemID2, row.itemID3 })
            {
                if (id > 0 && !materialIds.Contains(id))
                {
                    materialIds.Add(id);
                }
            }
        }

        items[ComposePage].AddRange(comData);
        for (int i = 0; i < materialIds.Count; i++)
        {
            items[MaterialPage].Add(new ItemData() { hashId = materialIds[i], amount = gd.GetItemAmount(materialIds[i], false) });
        }
    }

    /// <summary>
    /// 各页签显示的道具
    /// </summary>
    public List<List<ItemData>> GetItems()
    {
        return items;
    }

    /// <summary>
    /// 可调合的道具
    /// </summary>
    public List<ItemData> GetItemComData()
    {
        return comData;
    }

    public List<int> GetOpenConditionsType()
    {
        return openTypes;
    }

    public List<string> GetOpenConditionsMatreials()
    {
        return openMaterials;
    }
}
