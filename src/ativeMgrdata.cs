/*
 * Keeps the gift rows in the ativeMgr resource table, which Rows loads on first use. RefenshList
 * inserts or overwrites a row, padding it to four pokemon slots and eight item slots. GetItemID
 * and GetItemAmount flatten a row into twelve parallel ints. Item ids and amounts are stored as
 * strings and parsed back with int.Parse.
 */
using System.Collections.Generic;
using gprotocol;
using UnityEngine;

/// <summary>
/// 福利礼包数据：礼包行存于福利表 ativeMgr，由服务器下发的配置刷新，每个礼包4个精灵位和8个道具位（0为空）
/// </summary>
public class ativeMgrdata : MonoSingleton<ativeMgrdata>
{
    private const int PokemonSlots = 4;

    private const int ItemSlots = 8;

    private ativeMgr m_Table;

    private List<ativeIndata> Rows
    {
        get
        {
            if (m_Table == null)
            {
                // The resource loads only once; later calls reuse m_Table.
                m_Table = Resources.Load<ativeMgr>("ativeMgr");
            }
            return m_Table.GetData();
        }
    }

    public void InitList()
    {
        Rows.Clear();
    }

    /// <summary>
    /// 加入或替换一个礼包
    /// </summary>
    public void RefenshList(int giftId, List<int> pokemonIds, List<WelfareItem> items)
    {
        ativeIndata data = GetInData(giftId);
        // Unknown gift ids get a new row appended; known ones are overwritten field by field.
        if (data == null)
        {
            data = new ativeIndata();
            data.GiftID = giftId;
            Rows.Add(data);
        }
        List<int> pkm = new List<int>();
        List<string> ids = new List<string>();
        List<string> amounts = new List<string>();
        // Missing entries become 0 and extras beyond four pokemon or eight items are dropped; for
        // example, pokemon ids [25] give 25, 0, 0, 0.
        for (int i = 0; i < PokemonSlots; i++)
        {
            pkm.Add(i < pokemonIds.Count ? pokemonIds[i] : 0);
        }
        for (int i = 0; i < ItemSlots; i++)
        {
            // ids[i] and amounts[i] both come from items[i], which keeps each id paired with its
            // amount.
            ids.Add(i < items.Count ? items[i].id.ToString() : "0");
            amounts.Add(i < items.Count ? items[i].amount.ToString() : "0");
        }
        data.PokemonID1 = pkm[0];
        data.PokemonID2 = pkm[1];
        data.PokemonID3 = pkm[2];
        data.PokemonID4 = pkm[3];
        data.ItemID1 = ids[0];
        data.ItemID2 = ids[1];
        data.ItemID3 = ids[2];
        data.ItemID4 = ids[3];
        data.ItemID5 = ids[4];
        data.ItemID6 = ids[5];
        data.ItemID7 = ids[6];
        data.ItemID8 = ids[7];
        data.itemAmount1 = amounts[0];
        data.itemAmount2 = amounts[1];
        data.itemAmount3 = amounts[2];
        data.itemAmount4 = amounts[3];
        data.itemAmount5 = amounts[4];
        data.itemAmount6 = amounts[5];
        data.itemAmount7 = amounts[6];
        data.itemAmount8 = amounts[7];
    }

    public ativeIndata GetInData(int giftId)
    {
        // Linear search; the first row with a matching id is returned.
        foreach (ativeIndata data in Rows)
        {
            if (data.GiftID == giftId)
            {
                return data;
            }
        }
        return null;
    }

    /// <summary>
    /// 礼包的12个位置：0-3 精灵编号，4-11 道具编号
    /// </summary>
    public List<int> GetItemID(int giftId)
    {
        ativeIndata data = GetInData(giftId);
        // Example: a gift with pokemon 25 and item 101 x2 yields 25,0,0,0,101,0,... here, while
        // GetItemAmount yields 1,0,0,0,2,0,...
        return new List<int>
        {
            data.PokemonID1, data.PokemonID2, data.PokemonID3, data.PokemonID4,
            int.Parse(data.ItemID1), int.Parse(data.ItemID2), int.Parse(data.ItemID3), int.Parse(data.ItemID4),
            int.Parse(data.ItemID5), int.Parse(data.ItemID6), int.Parse(data.ItemID7), int.Parse(data.ItemID8),
        };
    }

    /// <summary>
    /// 礼包的12个位置的数量：精灵各1只（空位为0），之后为道具数量
    /// </summary>
    public List<int> GetItemAmount(int giftId)
    {
        ativeIndata data = GetInData(giftId);
        // A pokemon slot counts as 1 when its id is non-zero, since each slot holds one pokemon.
        return new List<int>
        {
            data.PokemonID1 != 0 ? 1 : 0, data.PokemonID2 != 0 ? 1 : 0, data.PokemonID3 != 0 ? 1 : 0, data.PokemonID4 != 0 ? 1 : 0,
            int.Parse(data.itemAmount1), int.Parse(data.itemAmount2), int.Parse(data.itemAmount3), int.Parse(data.itemAmount4),
            int.Parse(data.itemAmount5), int.Parse(data.itemAmount6), int.Parse(data.itemAmount7), int.Parse(data.itemAmount8),
        };
    }
}
