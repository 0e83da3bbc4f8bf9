/*
 * Describes one shop row: the item sold, the tab it appears on, the currency and price, and how
 * many come per purchase. GetItem resolves itemId through ItemMgr and returns null when that
 * manager is missing.
 */
using System;

/// <summary>
/// 商城表的一行：卖哪个道具、在哪个分页、用什么付、价格和数量
/// </summary>
[Serializable]
public class Mall
{
    /// <summary>商城分页</summary>
    public enum GroupType
    {
        /// <summary>
        /// Unity stores these enums as integer values, so reordering members changes the meaning of
        /// saved rows.
        /// </summary>
        None,
        Boutique,               //  精品
        CheapGoods,             //  廉价商品
        SkillBook,              //  技能书
        Fuzhu,                  //  辅助
        Card,                   //  卡片
        PreferentialActivities, //  限时优惠
        GiftPackage,            //  超值礼包
        DiamondRecharge,        //  钻石充值
    }

    /// <summary>付款方式（None 为真实货币充值）</summary>
    public enum TypeForBuy
    {
        None,
        Diamond,
        Gold,
    }

    public int itemId;
    public GroupType group;
    public TypeForBuy buyType;
    public int payAmount;
    public int amount = 1;
    /// <summary>安卓港币价格</summary>
    public string price_Android_HK = string.Empty;

    public Item GetItem()
    {
        ItemMgr items = MonoSingleton<ItemMgr>.Instance;
        return items != null ? items.GetItem(itemId) : null;
    }
}
