/*
 * Adds getExpCount to the save's shared experience exp2 and lists a single entry with that amount.
 */
using System.Collections.Generic;

/// <summary>
/// 经验包（3041-3043, 3107）：打开获得 getExpCount 点共享经验
/// </summary>
public class ExpPackage : GiftPackageItem
{
    public int getExpCount;

    protected override void Grant()
    {
        DataManager.I.currData.exp2 += getExpCount;
    }

    protected override void ListGranted(List<MallShowString> ret)
    {
        ret.Add(ShowSelf(getExpCount));
    }
}
