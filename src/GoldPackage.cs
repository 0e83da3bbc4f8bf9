using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 金币包（3039/3110, 3040/3111）：打开获得 getGoldCount 金币
/// </summary>
public class GoldPackage : Item
{
    public int getGoldCount;

    private int useAmount;

    public override void ApplyUsingInPanel(int useAmount)
    {
        this.useAmount = useAmount;
        Panel_Backpack_SelectPanel.Instance.ShowSelectPokemonPanel(EndSelect);
    }

    public override void ApplyUsingByMallPanel()
    {
        if (Panel_Mall.Instance != null)
        {
            Panel_Mall.Instance.ShowAfterBuyToUseInMallPanel(EndSelect);
        }
        else
        {
            Debug.LogWarning("Panel_Mall object is Null, Please Check it!");
        }
    }

    public override void ApplyUsingInLottery(int amount)
    {
        EndSelect(new ICount());
    }

    //背包中打开礼包
    private string EndSelect(ICount icount)
    {
        icount.count = useAmount;
        icount.isGiftPage = true;
        Grant();
        return string.Format(Localization.Get("k4009"), GetName());
    }

    //商城购买后直接打开，返回获得的奖励
    private List<MallShowString> EndSelect()
    {
        Grant();
        List<MallShowString> ret = new List<MallShowString>();
        ret.Add(new MallShowString()
        {
            amount = getGoldCount,
            name = GetName(),
            icon = database.icon,
            hashId = database.hashId,
        });
        return ret;
    }

    private void Grant()
    {
        GameData gameData = DataManager.I.currData;
        gameData.ChangeGold(getGoldCount);
    }
}
