/*
 * Adds one of each card in temperList to the save by the card's database hashId and lists each
 * card as an entry with amount 1.
 */
using System.Collections.Generic;

/// <summary>
/// 特训卡大礼包（3045）：获得属性战专用性格卡 3025-3028 各一张
/// </summary>
public class ExclusiveTemperPackage : GiftPackageItem
{
    public List<TemperCard> temperList = new List<TemperCard>();

    protected override void Grant()
    {
        GameData gameData = DataManager.I.currData;
        for (int i = 0, count = temperList.Count; i < count; i++)
        {
            // A card that appears twice in the list is granted twice, once per occurrence.
            gameData.UpdateItemAmount(temperList[i].database.hashId, 1);
        }
    }

    protected override void ListGranted(List<MallShowString> ret)
    {
        for (int i = 0, count = temperList.Count; i < count; i++)
        {
            TemperCard t = temperList[i];
            ret.Add(new MallShowString()
            {
                amount = 1,
                name = t.GetName(),
                icon = t.database.icon,
                hashId = t.database.hashId,
            });
        }
    }
}
