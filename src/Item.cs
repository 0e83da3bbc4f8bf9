/// <summary>
/// 道具的基类：表里的数据与在背包、战斗、商城、抽奖中使用的行为（默认不做事，各道具重写）
/// </summary>
public class Item
{
    /// <summary>
    /// Row from the item table; GetName, GetDesc and ItemData.GetItemIconName all read it, so it
    /// must be set before use.
    /// </summary>
    public ItemDataInDB database;

    public string GetName()
    {
        return Localization.Get(database.nameKey);
    }

    public string GetDesc()
    {
        return Localization.Get(database.descKey);
    }

    /// <summary>
    /// 背包里显示的说明
    /// </summary>
    public string GetDescInfo()
    {
        return GetDesc();
    }

    /// <summary>
    /// Each virtual use hook is empty here, so an item that does not override a hook does nothing
    /// for that use; -1 is the default when no amount is given.
    /// </summary>
    public virtual void ApplyUsingInPanel(int useAmount = -1)
    {
    }

    public virtual void ApplyUsingInBattle(BattlePkm target)
    {
    }

    public virtual void ApplyUsingInBattle(LBattlePkm target)
    {
    }

    public virtual void ApplyUsingByMallPanel()
    {
    }

    public virtual void ApplyUsingInLottery(int amount)
    {
    }
}
