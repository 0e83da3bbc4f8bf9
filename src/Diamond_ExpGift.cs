/*
 * Grants the base diamonds, then adds Exp to the shared pool exp2; the listing shows the diamond
 * entry first and the Exp entry after it.
 */
using System.Collections.Generic;

/// <summary>
/// 钻石经验礼包（3076）：获得 Diamond 钻石和 Exp 点共享经验
/// </summary>
public class Diamond_ExpGift : DiamondGift
{
    public int Exp;

    protected override void Grant()
    {
        base.Grant();
        DataManager.I.currData.exp2 += Exp;
    }

    protected override void ListGranted(List<MallShowString> ret)
    {
        base.ListGranted(ret);
        ret.Add(ShowSelf(Exp));
    }
}
