/*
 * Shows one ingredient slot of a compose recipe. SetData looks up the item and stores the required
 * count, RefreshData fills the icon, name and an owned/needed label and sets isFull, and clicking
 * the icon sends the item's icon, description and name to the UISECompose panel.
 */
using UnityEngine;

public class ComposeItemSide : MonoBehaviour
{
    [SerializeField]    private UISprite itemSprite;
    [SerializeField]    private UILabel itemName;
    [SerializeField]    private UILabel itemNum;
    [HideInInspector]   public Item item;

    private int needNum;
    public bool isFull;

    public void SetData(int itemID, int _needNum)
    {
        item = MonoSingleton<ItemMgr>.Instance.GetItem(itemID);
        needNum = _needNum;
        // A missing item hides the slot and sets isFull true, so callers reading isFull treat it
        // as met.
        if(item == null)
        {
            isFull = true;
            this.gameObject.SetActive(false);
            return;
        }
        RefreshData();
        UIEventListener.Get(itemSprite.gameObject).onClick = ClickSelf;
    }

    /// <summary>
    /// 数值更新
    /// </summary>
    public void RefreshData()
    {
        if (item == null)
        {
            isFull = true;
            this.gameObject.SetActive(false);
            return;
        }
        itemSprite.spriteName = item.database.icon;
        itemName.text = item.GetName();
        int currNum;
        // This one hash ID is counted from the gold balance instead of the item inventory.
        if (item.database.hashId == 3900)
        {
            currNum = DataManager.I.currData.GetGold();
        }
        else
        {
            currNum = DataManager.I.currData.GetItemAmount(item.database.hashId);
        }
        itemNum.text = string.Format("{0}/{1}", currNum, needNum);
        // Owning 3 with 5 needed shows "3/5" and leaves isFull false; owning exactly the needed
        // count sets it true.
        isFull = currNum >= needNum;
    }

    private void ClickSelf(GameObject go)
    {
        UISingleton<UISECompose>.Instance.SetMainItem2(true, item.database.icon, item.GetDesc());
        UISingleton<UISECompose>.Instance.SetCurItemName(item.GetName());
    }

    private void OnDestroy()
    {
        item = null;
    }
}
