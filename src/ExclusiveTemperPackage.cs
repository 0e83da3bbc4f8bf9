using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 特训卡大礼包（3045）：获得属性战专用性格卡 3025-3028 各一张
/// </summary>
public class ExclusiveTemperPackage : Item
{
    public List<TemperCard> temperList = new List<TemperCard>();

    private int useAmount;

    public override void ApplyUsingInPanel(int useAmount)
    {
        this.useAmount = useAmount;
        Panel_Backpack_SelectPanel.Instance.ShowSelectPokemonPanel(EndSelect);
    }

    public override void ApplyUsingByMallPanel()
    {
        if (Panel_Mall.Instance != null)
            Panel_Mall.Instance.ShowAfterBuyToUseInMallPanel(EndSelect);
        else
            Debug.LogWarning("Panel_Mall object is Null, Please Check it!");
    }

    private string EndSelect(ICount icount)
    {
        var gameData = DataManager.I.currData;
        icount.count = useAmount;
        icount.isGiftPage = true;

        for (int i = 0, count = temperList.Count; i < count; i++)
        {
            gameData.UpdateItemAmount(temperList[i].database.hashId, 1);
        }

        return string.Format(Localization.Get("k4009"), GetName());
    }

    private List<MallShowString> EndSelect()
    {
        var _strShow = new List<MallShowString>();
        GameData gameData = DataManager.I.currData;
        for (int i = 0, count = temperList.Count; i < count; i++)
        {
            var t = temperList[i];
            gameData.UpdateItemAmount(t.database.hashId, 1);
            var _strSingle = new MallShowString();
            _strSingle.amount = 1;
            _strSingle.name = t.GetName();
            _strSingle.icon = t.database.icon;
            _strSingle.hashId = t.database.hashId;
            _strShow.Add(_strSingle);
        }

        return _strShow;
    }

    public override void ApplyUsingInLottery(int amount)
    {
        EndSelect(new ICount());
    }
}
