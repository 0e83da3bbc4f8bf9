/*
 * Shares one opening flow across gift packages, and each EndSelect overload calls Grant once.
 * ApplyUsingInPanel stores useAmount and passes EndSelect to the backpack selection panel. The
 * mall path passes it to Panel_Mall, and the lottery calls the ICount overload directly. Each
 * method group resolves to whichever overload fits the delegate the receiver expects. The mall
 * overload then gathers display entries through ListGranted, and ShowSelf builds such an entry for
 * the package itself.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 礼包道具的基类：背包中打开、商城购买后打开、抽奖获得的共同流程。
/// 各礼包只写发放什么（Grant）和商城里列出什么（ListGranted）
/// </summary>
public abstract class GiftPackageItem : Item
{
    /// <summary>
    /// Held between ApplyUsingInPanel and the selection callback, which copies it into
    /// icount.count.
    /// </summary>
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
        // The returned line is the localized k4009 text with this package's name filled in.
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
        ListGranted(ret);
        return ret;
    }

    /// <summary>
    /// 发放礼包的内容
    /// </summary>
    protected abstract void Grant();

    /// <summary>
    /// 商城中打开后，按顺序把刚发放的奖励加入 ret
    /// </summary>
    protected abstract void ListGranted(List<MallShowString> ret);

    /// <summary>
    /// 以本礼包的名字、图标和 hashId 显示 amount
    /// </summary>
    protected MallShowString ShowSelf(int amount)
    {
        return new MallShowString()
        {
            amount = amount,
            name = GetName(),
            icon = database.icon,
            hashId = database.hashId,
        };
    }
}
