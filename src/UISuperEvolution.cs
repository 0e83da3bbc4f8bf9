/*
 * Lists every super-evolvable pokemon as a row cloned from itemTemplate into table. SetEvoBtn and
 * RefreshEvoPMInfo store the selection and show its before and after forms. ClickEvo then spends
 * the evolution item, removes the old pokemon, adds the evolved one and rebuilds the list. Awake
 * creates SuperEvolutionDataManager if it is missing. Close returns to the backpack or to the
 * money bar, depending on Panel_Backpack.Itemcombool.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 超进化界面（Panel_SuperEvolution）：列出可超进化的精灵，选中后显示进化前后并可进化；子界面 Compose 调合进化道具
/// </summary>
public class UISuperEvolution : UISingleton<UISuperEvolution>
{
    private const string TipDone = "k1853";     //{0}超进化成了{1}
    private const string TipCannot = "k1854";   //进化道具不足或喂养未满

    [SerializeField]
    private GameObject btnClose;

    [SerializeField]
    private GameObject btnEvo;

    [SerializeField]
    private UITable table;

    [SerializeField]
    private SuperEvolutionItem itemTemplate;

    [SerializeField]
    private UISprite origIcon;

    [SerializeField]
    private UILabel labOrigName;

    [SerializeField]
    private UISprite afterIcon;

    [SerializeField]
    private UILabel labAfterName;

    [SerializeField]
    private UISECompose compose;

    private List<GameObject> rows = new List<GameObject>();

    private bool canEvo;

    private PokemonData selected;

    private int afterId;

    private SuperEvolution selectedSe;

    private void Awake()
    {
        if (MonoSingleton<SuperEvolutionDataManager>.Instance == null)
        {
            new GameObject("SuperEvolutionDataManager").AddComponent<SuperEvolutionDataManager>().Init();
        }
        UIEventListener.Get(btnClose).onClick = go => Close();
        UIEventListener.Get(btnEvo).onClick = ClickEvo;
        // The template stays hidden and only its clones are shown; the evolve button stays hidden
        // until something is selected.
        itemTemplate.gameObject.SetActive(false);
        btnEvo.SetActive(false);
    }

    private void Start()
    {
        UpdateList();
    }

    private void OnDestroy()
    {
        _instance = null;
    }

    /// <summary>
    /// 重新列出可超进化的精灵
    /// </summary>
    public void UpdateList()
    {
        // Old rows are destroyed first so repeated calls do not stack duplicate rows.
        for (int i = 0; i < rows.Count; i++)
        {
            Destroy(rows[i]);
        }
        rows.Clear();
        // Without PokemonFeedMgr the list stays empty, since the old rows are already gone.
        if (MonoSingleton<PokemonFeedMgr>.Instance == null)
        {
            Debug.LogWarning("PokemonFeedMgr is not created, no super evolvable pokemon");
            return;
        }
        SuperEvolutionDataManager mgr = MonoSingleton<SuperEvolutionDataManager>.Instance;
        List<PokemonData> pkms = SuperEvolutionDataManager.GetSuperEvolvablePkms();
        for (int i = 0; i < pkms.Count; i++)
        {
            SuperEvolution se = mgr.GetSuperEvolution(pkms[i].hashId);
            Item evoItem = MonoSingleton<ItemMgr>.Instance.GetItem(se.evoItemID);
            GameObject row = NGUITools.AddChild(table.gameObject, itemTemplate.gameObject);
            row.SetActive(true);
            row.name = "pkm" + i;
            // The evolution item icon is empty when the item id is not found in ItemMgr.
            row.GetComponent<SuperEvolutionItem>().SetData(pkms[i].GetDatabase().icon, evoItem != null ? evoItem.database.icon : string.Empty, pkms[i], se);
            rows.Add(row);
        }
        table.Reposition();
    }

    public void ShowUISECompose(bool show)
    {
        compose.gameObject.SetActive(show);
    }

    /// <summary>
    /// 选中一只精灵：记下进化目标，能进化时显示进化按钮
    /// </summary>
    public void SetEvoBtn(bool canEvo, PokemonData pd, int afterId, SuperEvolution se)
    {
        this.canEvo = canEvo;
        this.selected = pd;
        this.afterId = afterId;
        this.selectedSe = se;
        // The button is shown even when evolution is not allowed, grayed out; clicking it then
        // shows the cannot-evolve tip.
        btnEvo.SetActive(true);
        btnEvo.GetComponent<UISprite>().color = canEvo ? Color.white : Color.gray;
    }

    /// <summary>
    /// 显示进化前后的精灵
    /// </summary>
    public void RefreshEvoPMInfo(int origId, int afterId)
    {
        PokemonDataInDB orig = PokemonMgr.Instance.GetPokemonDataInDB(origId);
        PokemonDataInDB after = PokemonMgr.Instance.GetPokemonDataInDB(afterId);
        origIcon.spriteName = orig.icon;
        labOrigName.text = orig.GetName();
        afterIcon.spriteName = after.icon;
        labAfterName.text = after.GetName();
    }

    private void ClickEvo(GameObject go)
    {
        if (selected == null || !canEvo)
        {
            UISingleton<UIConfirmationBox>.Instance.Show(Localization.Get(TipCannot), null);
            return;
        }
        GameData gd = DataManager.I.currData;
        // The evolved pokemon keeps the selected pokemon's level.
        PokemonData evolved = MonoSingleton<SuperEvolutionDataManager>.Instance.GetSuperEvelutionPkm(afterId, selected.lv);
        if (evolved == null)
        {
            Debug.LogWarning("[Error] 找不到超进化后的精灵, id = " + afterId);
            return;
        }
        // The order is: spend the item, remove the old pokemon, add the evolved one. The old name
        // is read before removal so the message can use it.
        gd.UpdateItemAmount(selectedSe.evoItemID, -selectedSe.itemNum);
        string origName = selected.GetDatabase().GetName();
        gd.DeletePokemonsInBp(selected);
        gd.CapturePokemon(evolved);
        // The selection is cleared so a second click cannot evolve the same pokemon again.
        selected = null;
        canEvo = false;
        btnEvo.SetActive(false);
        UpdateList();
        UISingleton<UIConfirmationBox>.Instance.Show(string.Format(Localization.Get(TipDone), origName, evolved.GetDatabase().GetName()), null);
    }

    /// <summary>
    /// 关闭超进化界面；从背包调合打开时回到背包
    /// </summary>
    public void Close()
    {
        if (Panel_Backpack.Itemcombool)
        {
            // The flag is reset so the next open from elsewhere takes the money-bar path.
            Panel_Backpack.Itemcombool = false;
            if (Panel_Backpack.Instance != null)
            {
                Panel_Backpack.Instance.gameObject.SetActive(true);
                Panel_Backpack.Instance.Refresh();
            }
        }
        else
        {
            UISingleton<Panel_Money>.Instance.Show(false);
        }
        // Control is given back before the panel is deleted, on both paths.
        GameUIControl.Instance.AllowControl();
        GameUIControl.Instance.DeletePanel(gameObject);
    }
}
