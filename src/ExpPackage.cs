using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 经验包（3041-3043, 3107）：打开获得 getExpCount 点共享经验
/// </summary>
public class ExpPackage : Item
{
    public int getExpCount;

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
            amount = getExpCount,
            name = GetName(),
            icon = database.icon,
            hashId = database.hashId,
        });
        return ret;
    }

    private void Grant()
    {
        GameData gameData = DataManager.I.currData;
        gameData.exp2 += getExpCount;
    }
}
