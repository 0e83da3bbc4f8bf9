/*
 * Grants items and applies rank boosts on use. ItemPackage reaches EndSelect(ICount) from the
 * backpack, where the stored use amount passes through the select panel's callback, or from the
 * lottery by a direct call; the mall panel gets the parameterless EndSelect instead. Each path
 * adds listed entries' amounts to the current game data. ItemUpRanks checks stock before changing
 * ranks and closing the backpack.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 物品包。可以获得几倍道具
/// </summary>
public class ItemPackage : Item
{
    /// <summary>
    /// Carried from ApplyUsingInPanel into the select-panel callback, which copies it into
    /// icount.count.
    /// </summary>
    private int useAmount;
    public List<ItemData> getItems = new List<ItemData>();

    public override void ApplyUsingInPanel(int useAmount)
    {
        this.useAmount = useAmount;
        Panel_Backpack_SelectPanel.Instance.ShowSelectPokemonPanel(EndSelect);
    }

    /// <summary>
    /// Marks the selection as a gift page and credits every non-null entry, including those whose
    /// Get() would return null. It then returns a localized message built from this item's name.
    /// </summary>
    private string EndSelect(ICount icount)
    {
        icount.count = this.useAmount;
        icount.isGiftPage = true;
        for (int i = 0, j = this.getItems.Count; i < j; i++)
        {
            ItemData item = this.getItems[i];
            if (item == null)
            {
                continue;
            }
            DataManager.I.currData.UpdateItemAmount(item.hashId, item.amount);
        }
        return string.Format(Localization.Get("k4009"), this.GetName());
    }
    
    /// <summary>
    /// Builds the mall's display rows. Entries that are null, or whose Get() returns null, are
    /// skipped, so they are neither shown nor credited.
    /// </summary>
    private List<MallShowString> EndSelect()
    {
        List<MallShowString> ret = new List<MallShowString>();

        for (int i = 0, j = this.getItems.Count; i < j; i++)
        {
            ItemData item = this.getItems[i];
            if (item == null)
            {
                continue;
            }

            Item dbItem = item.Get();
            if (dbItem == null)
            {
                continue;
            }

            ret.Add(new MallShowString()
            {
                name = dbItem.GetName(),
                amount = item.amount,
                icon = dbItem.database.icon,
            });

            DataManager.I.currData.UpdateItemAmount(item.hashId, item.amount);
        }

        return ret;
    }

    public override void ApplyUsingByMallPanel()
    {
        if (Panel_Mall.Instance != null)
        {
            Panel_Mall.Instance.ShowAfterBuyToUseInMallPanel(EndSelect);
        }
        else
        {
            UnityEngine.Debug.LogWarning("Panel_Mall object is Null, Please Check it!");
        }
    }

    /// <summary>
    /// The amount is ignored, so one call credits the package contents once; the ICount's updated
    /// fields are discarded.
    /// </summary>
    public override void ApplyUsingInLottery(int amount)
    {
        this.EndSelect(new ICount());
    }
}

/// <summary>
/// 强化道具
/// </summary>
public class ItemUpRanks : Item
{
    private RankType Type;
    private int number;
    private RankTypeCount Countname;

    public void InitRanks(RankType type, int number, RankTypeCount countname)
    {
        this.Type = type;
        this.number = number;
        this.Countname = countname;
    }

    public override void ApplyUsingInPanel(int useAmount)
    {
        UIConfirmationBox box = UISingleton<UIConfirmationBox>.Instance;
        // useAmount is a negative removal count; zero or positive logs a warning and stops.
        if (useAmount >= 0)
        {
            UnityEngine.Debug.LogWarning("[Error] useAmount = " + useAmount);
            return;
        }
        GameData data = DataManager.I.currData;
        int amount = data.GetItemAmount(this.database.hashId, false);
        // Example: holding 3 with useAmount -1 leaves 2 and proceeds; holding 0 gives -1 and shows
        // the shortage message.
        if (amount + useAmount < 0)
        {
            box.Show(Localization.Get("k5145"), null);
            return;
        }
        else
        {
            data.ItemModifyRanksFunction(this.Type, 5, this.number);
            MapManager.Instance.GetComponent<RoleBfx>().RoleFX(Countname);
            Panel_Main.Instance.TryFolding(true);
            Panel_Backpack.Instance.Refresh(-useAmount);
            Panel_Backpack.Instance.Close();
            return;
        }
    }
}
