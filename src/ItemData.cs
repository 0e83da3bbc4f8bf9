/*
 * Records one stack by item id and count, plus the extra fields used by exclusive gear. Get
 * resolves the id through ItemMgr. GetEquipTarget scans every creature in the current save for one
 * whose equipItem or equipItem_equip is this very instance.
 */
using System.Collections.Generic;

/// <summary>
/// 拥有的一堆道具（或精灵携带的一个）：道具编号与数量
/// </summary>
public class ItemData
{
    public int hashId { get; set; }

    public int amount { get; set; }

    /// <summary>
    /// 专属装备：星级（-1 为没有）、等级、强化的槽位、六项能力加成
    /// </summary>
    public int grade = -1;

    public int lv;

    public List<int> indexList = new List<int>();

    public List<int> abilityList = new List<int>();

    public Item Get()
    {
        return ItemMgr.Instance.GetItem(hashId);
    }

    /// <summary>
    /// 携带这个道具的精灵，在背包里的为空
    /// </summary>
    public object GetEquipTarget()
    {
        foreach (PokemonData pd in DataManager.I.currData.AllPokemons())
        {
            // == compares references here, so a copy with the same id and amount does not match,
            // and the first creature found is returned.
            if (pd.equipItem == this || pd.equipItem_equip == this)
            {
                return pd;
            }
        }
        return null;
    }

    public string GetItemIconName()
    {
        return Get().database.icon;
    }
}
