/*
 * Shows one super evolution entry. SetData stores the pokemon and its SuperEvolution row, sets
 * both icons and tints the item icon white if owned and grey otherwise. Clicking the entry sends
 * the evolve state and preview to UISuperEvolution. Clicking the item opens the compose view for
 * the evolution item.
 */
using UnityEngine;

public class SuperEvolutionItem : MonoBehaviour
{
    [SerializeField]
    private UISprite pmIcon;
    [SerializeField]
    private UISprite itemIcon;

    [SerializeField]
    private UILabel testLabel;
    [SerializeField]
    private GameObject item;

    private PokemonData pd;
    private SuperEvolution se;

    void Start()
    {
        UIEventListener.Get(this.gameObject).onClick = ClickSelf;
        UIEventListener.Get(item.gameObject).onClick = ClickItem;
    }
    /// <summary>
    /// Opens the compose view before passing it evoItemID, so SetData must have run first.
    /// </summary>
    void ClickItem(GameObject go)
    {
        UISingleton<UISuperEvolution>.Instance.ShowUISECompose(true);
        UISingleton<UISECompose>.Instance.SetData(se.evoItemID);
    }

    void ClickSelf(GameObject go)
    {
        // Clicks before SetData do nothing.
        if (se == null)
        {
            return;
        }
        bool canEvo =JudgeCanEvo(se, pd);
        UISingleton<UISuperEvolution>.Instance.SetEvoBtn(canEvo, pd, se.pmAfterID, se);
        UISingleton<UISuperEvolution>.Instance.RefreshEvoPMInfo(se.pmOrginID, se.pmAfterID);
    }

    /// <summary>
    /// 判断是否拥有超级进化的材料
    /// </summary>
    /// <param name="superEvo"></param>
    /// <param name="pokeData"></param>
    /// <returns></returns>
    public bool JudgeCanEvo(SuperEvolution superEvo, PokemonData pokeData)
    {
        bool canEvo = true;
        bool hasItem = DataManager.I.currData.HasItem(superEvo.evoItemID);
        bool amountEnough = DataManager.I.currData.GetItemAmount(superEvo.evoItemID) >= superEvo.itemNum;
        if (!hasItem || !amountEnough || !amountEnough)
        {
            canEvo = false;
        }

        if (!pokeData.IsMaxFeedLevel())
        {
            canEvo = false;
        }
        return canEvo;
    }

    /// <summary>
    /// Same check with the parameters swapped, callable without an instance.
    /// </summary>
    public static bool JudgeCanEvo(PokemonData pokeData, SuperEvolution superEvo)
    {
        bool canEvo = true;
        bool hasItem = DataManager.I.currData.HasItem(superEvo.evoItemID);
        bool amountEnough = DataManager.I.currData.GetItemAmount(superEvo.evoItemID) >= superEvo.itemNum;
        if (!hasItem || !amountEnough || !amountEnough)
        {
            canEvo = false;
        }

        if (!pokeData.IsMaxFeedLevel())
        {
            canEvo = false;
        }
        return canEvo;
    }


    /// <summary>
    /// 显示指定的图片
    /// </summary>
    /// <param name="pmIconStr">精灵图标</param>
    /// <param name="itemIconStr">道具图标</param>
    public void SetData(string pmIconStr, string itemIconStr, PokemonData _pd,SuperEvolution _se)
    {
        pmIcon.spriteName = pmIconStr;
        itemIcon.spriteName = itemIconStr;
        pd = _pd;
        se = _se;
        if (DataManager.I.currData.HasItem(_se.evoItemID))
        {
            itemIcon.color=new Color(1.0f, 1.0f, 1.0f);
        }
        else
        {
            //保持道具的灰色
            itemIcon.color=new Color(167.0f / 255.0f, 167.0f / 255.0f, 167.0f / 255.0f);
        }
    }
}
