using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 钻石经验礼包（3076）：获得 Diamond 钻石和 Exp 点共享经验
/// </summary>
public class Diamond_ExpGift : Item
{
    public int Diamond;
    public int Exp;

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
            amount = Diamond,
            name = GetName(),
            icon = database.icon,
            hashId = database.hashId,
        });
        ret.Add(new MallShowString()
        {
            amount = Exp,
            name = GetName(),
            icon = database.icon,
            hashId = database.hashId,
        });
        return ret;
    }

    private void Grant()
    {
        GameData gameData = DataManager.I.currData;
        gameData.ChangeDiamond(Diamond);
        gameData.exp2 += Exp;
    }
}
