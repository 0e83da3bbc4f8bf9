/*
 * Shows the recipe for one composable item from SuperEvolutionDataManager and its three material
 * slots. SetData must run before Compose, because it is what sets recipe. Compose requires all
 * three sides to report full, then spends each material, adds one result item and refreshes the
 * sides so their counts match. Close either closes the whole super evolution panel or only hides
 * this sub-panel, depending on Panel_Backpack.Itemcombool.
 */
using UnityEngine;

/// <summary>
/// 进化道具调合（超进化界面的子界面 Compose）：显示配方的三种材料，材料齐了可以调合出道具
/// </summary>
public class UISECompose : UISingleton<UISECompose>
{
    private const int GoldId = 3900;
    private const string TipDone = "k1855";     //调合成功，获得{0}
    private const string TipLack = "k1857";     //材料不足

    [SerializeField]
    private GameObject btnClose;

    [SerializeField]
    private GameObject btnCompose;

    [SerializeField]
    private ComposeItemMain mainItem;

    [SerializeField]
    private UISprite mainIcon;

    [SerializeField]
    private UILabel labMainName;

    [SerializeField]
    private ComposeItemSide side1;

    [SerializeField]
    private ComposeItemSide side2;

    [SerializeField]
    private ComposeItemSide side3;

    [SerializeField]
    private UILabel labCurItemName;

    //点选材料时显示的详情
    [SerializeField]
    private GameObject mainItem2;

    [SerializeField]
    private UISprite mainItem2Icon;

    [SerializeField]
    private UILabel mainItem2Desc;

    private SECompose recipe;

    private void Awake()
    {
        UIEventListener.Get(btnClose).onClick = ClickClose;
        UIEventListener.Get(btnCompose).onClick = ClickCompose;
    }

    private void OnDestroy()
    {
        // Clears the shared singleton so Instance is null once this panel is destroyed.
        _instance = null;
    }

    /// <summary>
    /// 显示调合道具 itemId 的配方
    /// </summary>
    public void SetData(int itemId)
    {
        gameObject.SetActive(true);
        recipe = MonoSingleton<SuperEvolutionDataManager>.Instance.GetComposeData(itemId);
        Item item = MonoSingleton<ItemMgr>.Instance.GetItem(itemId);
        mainItem.SetData(itemId);
        mainIcon.spriteName = item != null ? item.database.icon : string.Empty;
        labMainName.text = item != null ? item.GetName() : string.Empty;
        // Hides any material detail left over from a previous item and resets the current-name
        // label to the main item.
        SetMainItem2(false, string.Empty, string.Empty);
        SetCurItemName(labMainName.text);
        // With no recipe, all material slots are hidden, and Compose then refuses because recipe
        // is null.
        if (recipe == null)
        {
            side1.gameObject.SetActive(false);
            side2.gameObject.SetActive(false);
            side3.gameObject.SetActive(false);
            return;
        }
        SetSide(side1, recipe.cpItemID1, recipe.cpItemNeed1);
        SetSide(side2, recipe.cpItemID2, recipe.cpItemNeed2);
        SetSide(side3, recipe.cpItemID3, recipe.cpItemNeed3);
    }

    private static void SetSide(ComposeItemSide side, int itemId, int need)
    {
        side.gameObject.SetActive(true);
        side.SetData(itemId, need);
    }

    /// <summary>
    /// 显示或隐藏点选材料的详情
    /// </summary>
    public void SetMainItem2(bool show, string icon, string desc)
    {
        mainItem2.SetActive(show);
        mainItem2Icon.spriteName = icon;
        mainItem2Desc.text = desc;
    }

    public void SetCurItemName(string name)
    {
        labCurItemName.text = name;
    }

    private void ClickCompose(GameObject go)
    {
        // All three sides must report full; Spend later ignores ids that are 0 or unknown to
        // ItemMgr.
        if (recipe == null || !side1.isFull || !side2.isFull || !side3.isFull)
        {
            UISingleton<UIConfirmationBox>.Instance.Show(Localization.Get(TipLack), null);
            return;
        }
        GameData gd = DataManager.I.currData;
        Spend(gd, recipe.cpItemID1, recipe.cpItemNeed1);
        Spend(gd, recipe.cpItemID2, recipe.cpItemNeed2);
        Spend(gd, recipe.cpItemID3, recipe.cpItemNeed3);
        // Exactly one result item is added per compose, whatever the recipe.
        gd.UpdateItemAmount(recipe.composeItemID, 1);
        side1.RefreshData();
        side2.RefreshData();
        side3.RefreshData();
        UISingleton<UIConfirmationBox>.Instance.Show(string.Format(Localization.Get(TipDone), labMainName.text), null);
    }

    private static void Spend(GameData gd, int itemId, int need)
    {
        // Ids of 0 or less and ids unknown to ItemMgr count as empty slots and cost nothing.
        if (itemId <= 0 || MonoSingleton<ItemMgr>.Instance.GetItem(itemId) == null)
        {
            return;
        }
        // The GoldId material is taken through ChangeGold instead of the item inventory; for
        // example, a need of 500 removes 500 gold.
        if (itemId == GoldId)
        {
            gd.ChangeGold(-need);
        }
        else
        {
            gd.UpdateItemAmount(itemId, -need);
        }
    }

    private void ClickClose(GameObject go)
    {
        //从背包调合打开时整个超进化界面一起关
        if (Panel_Backpack.Itemcombool)
        {
            UISingleton<UISuperEvolution>.Instance.Close();
        }
        else
        {
            UISingleton<UISuperEvolution>.Instance.ShowUISECompose(false);
        }
    }
}
