/*
 * Grants the base diamonds, then adds each entry of addItem to the save by id and amount through
 * UpdateItemAmount. The listing shows the diamonds first and then one entry per item whose record
 * resolves.
 */
using System.Collections.Generic;

/// <summary>
/// 钻石道具礼包（3077）：获得 Diamond 钻石和 addItem 中的道具
/// </summary>
public class Diamond_PropGift : DiamondGift
{
    public List<ItemData> addItem = new List<ItemData>();

    protected override void Grant()
    {
        base.Grant();
        GameData gameData = DataManager.I.currData;
        for (int i = 0, j = addItem.Count; i < j; i++)
        {
            // Null entries are skipped, so a gap in the configured list grants nothing.
            if (addItem[i] != null)
            {
                gameData.UpdateItemAmount(addItem[i].hashId, addItem[i].amount);
            }
        }
    }

    protected override void ListGranted(List<MallShowString> ret)
    {
        base.ListGranted(ret);
        for (int i = 0, j = addItem.Count; i < j; i++)
        {
            Item dbItem = addItem[i].Get();
            if (dbItem == null)
            {
                continue;
            }
            ret.Add(new MallShowString()
            {
                amount = addItem[i].amount,
                name = dbItem.GetName(),
                icon = dbItem.database.icon,
                hashId = addItem[i].hashId,
            });
        }
    }
}
