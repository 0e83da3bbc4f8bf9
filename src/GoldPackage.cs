/*
 * Gives getGoldCount gold to the current save through ChangeGold, and reports that same amount as
 * one mall entry under the package's own name and icon.
 */
using System.Collections.Generic;

/// <summary>
/// 金币包（3039/3110, 3040/3111）：打开获得 getGoldCount 金币
/// </summary>
public class GoldPackage : GiftPackageItem
{
    public int getGoldCount;

    protected override void Grant()
    {
        DataManager.I.currData.ChangeGold(getGoldCount);
    }

    protected override void ListGranted(List<MallShowString> ret)
    {
        ret.Add(ShowSelf(getGoldCount));
    }
}
