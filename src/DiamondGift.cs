using System.Collections.Generic;

/// <summary>
/// 钻石礼包的基类：先发放 Diamond 钻石，商城里第一个列出；
/// 其余内容由各礼包在 base 之后发放和列出
/// </summary>
public abstract class DiamondGift : GiftPackageItem
{
    public int Diamond;

    protected override void Grant()
    {
        DataManager.I.currData.ChangeDiamond(Diamond);
    }

    protected override void ListGranted(List<MallShowString> ret)
    {
        ret.Add(ShowSelf(Diamond));
    }
}
