using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 钻石道具礼包（3077）：获得 Diamond 钻石和 addItem 中的道具
/// </summary>
public class Diamond_PropGift : Item
{
    public int Diamond;
    public List<ItemData> addItem = new List<ItemData>();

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
        return ret;
    }

    private void Grant()
    {
        GameData gameData = DataManager.I.currData;
        gameData.ChangeDiamond(Diamond);
        for (int i = 0, j = addItem.Count; i < j; i++)
        {
            if (addItem[i] != null)
            {
                gameData.UpdateItemAmount(addItem[i].hashId, addItem[i].amount);
            }
        }
    }
}
