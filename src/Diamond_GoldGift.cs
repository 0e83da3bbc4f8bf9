/*
 * Grants the base diamonds and then Gold coins, listing the diamond entry first and the gold entry
 * after it.
 */
using System.Collections.Generic;

/// <summary>
/// 钻石金币礼包（3075）：获得 Diamond 钻石和 Gold 金币
/// </summary>
public class Diamond_GoldGift : DiamondGift
{
    private const string GoldNameKey = "k80001";    //金币

    public int Gold;

    protected override void Grant()
    {
        base.Grant();
        // ChangeGold clamps at zero, so a negative Gold can never leave the balance below 0.
        DataManager.I.currData.ChangeGold(Gold);
    }

    protected override void ListGranted(List<MallShowString> ret)
    {
        base.ListGranted(ret);
        MallShowString gold = ShowSelf(Gold);
        // The gold line is labelled with the localized gold name rather than the name ShowSelf
        // gave it.
        gold.name = Localization.Get(GoldNameKey);
        ret.Add(gold);
    }
}
