/*
 * One serializable row of the item table; a new row defaults to a consumable that is sellable,
 * shown in the bag, with maxSize 999.
 */
using System;

/// <summary>
/// 道具表的一行
/// </summary>
[Serializable]
public class ItemDataInDB
{
    public int hashId;
    public ItemType type = ItemType.Consumable;
    public string nameKey;
    public string descKey;
    public string icon;
    public int sell;
    public bool saleAble = true;
    public bool useAbleInPanel;
    public bool openSelect;
    public bool showInBag = true;
    public int maxSize = 999;
}
