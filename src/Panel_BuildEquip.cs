/*
 * Forges an exclusive equipment piece from a blueprint item. ShowPanel looks up the recipe for the
 * blueprint and fills in the icon, name and material list. ClickBuild rechecks stock, spends the
 * materials and the blueprint, and grants the equipment. ShowMaterials both refreshes the material
 * label and reports whether every requirement is met, so the build button reuses it as its check.
 * The recipe and blueprint fields carry state from ShowPanel to ClickBuild, so ShowPanel has to
 * run first, and isGetAward stays true while the success dialog is open.
 */
using System.Text;
using UnityEngine;

/// <summary>
/// 背包里的专属装备打造界面：用图纸和材料打造专属装备
/// </summary>
public class Panel_BuildEquip : MonoBehaviour
{
    /// <summary>
    /// Material id that is counted and spent as gold rather than as a bag item.
    /// </summary>
    private const int GoldId = 3900;
    private const string TipNoRecipe = "k1885";     //该图纸不能打造
    private const string TipLack = "k1886";         //材料不足
    private const string TipDone = "k1887";         //打造成功，获得{0}

    public static Panel_BuildEquip Instance { get; private set; }

    //打造成功的奖励提示还开着
    public bool isGetAward;

    [SerializeField]
    private GameObject root;

    [SerializeField]
    private GameObject btnClose;

    [SerializeField]
    private GameObject btnBuild;

    [SerializeField]
    private UISprite equipIcon;

    [SerializeField]
    private UILabel labName;

    [SerializeField]
    private UILabel labMaterials;

    private ItemData forgeItem;

    private ExclusiveEquipmentCompositingData recipe;

    private void Awake()
    {
        Instance = this;
        UIEventListener.Get(btnClose).onClick = go => root.SetActive(false);
        UIEventListener.Get(btnBuild).onClick = ClickBuild;
        root.SetActive(false);
    }

    private void OnDestroy()
    {
        Instance = null;
    }

    /// <summary>
    /// 显示图纸的打造配方
    /// </summary>
    public void ShowPanel(ItemData data)
    {
        forgeItem = data;
        recipe = ExclusiveEquipmentCompositingDataMgr.Instance.GetDataByForgeItem(data.hashId);
        if (recipe == null)
        {
            UIConfirmationBox.Instance.Show(Localization.Get(TipNoRecipe), null);
            return;
        }
        Item equip = MonoSingleton<ItemMgr>.Instance.GetItem(recipe.itemId);
        labName.text = equip.GetName();
        equipIcon.spriteName = equip.database.icon;
        ShowMaterials();
        root.SetActive(true);
    }

    private int Owned(int itemId)
    {
        GameData gd = DataManager.I.currData;
        return itemId == GoldId ? gd.GetGold() : gd.GetItemAmount(itemId, false);
    }

    private bool ShowMaterials()
    {
        StringBuilder sb = new StringBuilder();
        bool enough = true;
        // materialIds and materialCounts are parallel lists read at the same index; for example,
        // owning 150 gold against a need of 200 sets enough to false and shows the line "name
        // 150/200".
        for (int i = 0; i < recipe.materialIds.Count; i++)
        {
            int id = recipe.materialIds[i];
            int need = recipe.materialCounts[i];
            Item item = MonoSingleton<ItemMgr>.Instance.GetItem(id);
            int have = Owned(id);
            // The loop continues after a shortfall, so every material line is still listed.
            enough = enough && have >= need;
            // An id with no item definition is shown by its number instead of a name.
            sb.AppendLine(string.Format("{0} {1}/{2}", item != null ? item.GetName() : id.ToString(), have, need));
        }
        labMaterials.text = sb.ToString();
        return enough;
    }

    private void ClickBuild(GameObject go)
    {
        // Recomputes the materials at click time, which also refreshes the label, and requires at
        // least one blueprint still in the bag.
        if (recipe == null || !ShowMaterials() || DataManager.I.currData.GetItemAmount(forgeItem.hashId, false) <= 0)
        {
            UIConfirmationBox.Instance.Show(Localization.Get(TipLack), null);
            return;
        }

        GameData gd = DataManager.I.currData;
        for (int i = 0; i < recipe.materialIds.Count; i++)
        {
            if (recipe.materialIds[i] == GoldId)
            {
                gd.ChangeGold(-recipe.materialCounts[i]);
            }
            else
            {
                gd.UpdateItemAmount(recipe.materialIds[i], -recipe.materialCounts[i]);
            }
        }
        // Consumes one blueprint and adds one of the recipe's result item.
        gd.UpdateItemAmount(forgeItem.hashId, -1);
        gd.UpdateItemAmount(recipe.itemId, 1);

        root.SetActive(false);
        if (Panel_Backpack.Instance != null)
        {
            Panel_Backpack.Instance.Refresh();
        }
        // Set before the dialog opens and cleared by the dialog's callback, so other code can tell
        // the reward prompt is showing.
        isGetAward = true;
        string name = MonoSingleton<ItemMgr>.Instance.GetItem(recipe.itemId).GetName();
        UIConfirmationBox.Instance.Show(string.Format(Localization.Get(TipDone), name), () =>
        {
            isGetAward = false;
        });
    }
}
