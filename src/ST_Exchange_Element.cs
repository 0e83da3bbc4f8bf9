/*
 * One exchange row in a shop panel. SetInfomation looks up a mission award, fills the labels and
 * wires the button. Clicking spends item 3101 to claim the award, and SetColor enables or disables
 * that button.
 */
using System.Collections.Generic;
using UnityEngine;

public class ST_Exchange_Element : MonoBehaviour
{
    [SerializeField]
    private UISprite sp_Icon;

    [SerializeField]
    private UILabel lab_Name;
    [SerializeField]
    private UILabel lab_Desc;
    [SerializeField]
    private UILabel lab_Amount;

    [SerializeField]
    private GameObject btn_Exchange;

    public int NeedAmount
    {
        get;
        private set;
    }

    /// <summary>
    /// The texture group that OnDestroy unloads.
    /// </summary>
    private int groupId = 2364;

    private int hashId;
    private int getAmount;
    private MissionAward ma;

    public void SetInfomation(int hashId, int getAmount, int needAmount)
    {
        // If no award is found for this hash, only a warning is logged and no click handler is
        // attached.
        this.ma = MonoSingleton<MissionManager>.Instance.GetAward(hashId);
        this.getAmount = getAmount;
        this.hashId = hashId;

        if (ma != null)
        {
            lab_Amount.text = needAmount.ToString();
            NeedAmount = needAmount;
            // The award's first data value is tried as an item ID first; if no item matches, it is
            // tried as a Pokémon. If neither matches, the description is left as it was.
            Item item = MonoSingleton<ItemMgr>.Instance.GetItem(ma.data[0]);
            if (item != null)
            {
                lab_Desc.text = "[b]" + item.GetDesc();
            }
            else
            {
                PokemonDataInDB db = PokemonMgr.Instance.GetPokemonDataInDB(ma.data[0]);
                if (db != null)
                {
                    lab_Desc.text = db.GetDesc();
                }
            }

            // The count suffix appears only above one; for example, getAmount 3 adds "x3", while
            // getAmount 1 adds nothing.
            lab_Name.text = "[b]" + Localization.Get(ma.titleKey) + (getAmount > 1 ? "x" + getAmount : string.Empty);
            // Assigning onClick replaces any earlier handler, so calling SetInfomation again does
            // not stack clicks.
            UIEventListener.Get(btn_Exchange).onClick = go =>
            {
                // The balance and NeedAmount are read at click time, so they reflect the latest
                // values.
                int curAmount = DataManager.I.currData.GetItemAmount(3101, false);
                if (curAmount >= NeedAmount)
                {
                    MissionManager manager = MonoSingleton<MissionManager>.Instance;
                    List<int> idList = new List<int>() { hashId };
                    if (manager.ApplyAwards(idList, new List<int>() { getAmount }))
                    {
                        // The cost is deducted only after ApplyAwards succeeds, so a failed claim
                        // leaves the balance untouched.
                        DataManager.I.currData.UpdateItemAmount(3101, -NeedAmount);
                        Panel_ST_Exchange.Instance.ChangeShowAmount();
                    }
                    else
                    {
                        Debug.LogWarning("時空之門兌換獎勵失敗，產生未知原因");
                    }
                }
                else
                {
                    UISingleton<UIConfirmationBox>.Instance.Show(Localization.Get("k8371"), null);
                }
            };
        }
        else
        {
            Debug.LogWarning("奖励ID有误，获取不到奖励的信息！");
        }
    }

    public void SetTexture(string iconName)
    {
        sp_Icon.spriteName = iconName;
    }

    public void SetColor(bool isShow)
    {
        // Disabling the collider stops clicks, and the sprite swap shows the state.
        btn_Exchange.GetComponent<BoxCollider>().enabled = isShow;
        if (isShow)
            btn_Exchange.GetComponent<UISprite>().spriteName = "exchange (4)";
        else
            btn_Exchange.GetComponent<UISprite>().spriteName = "exchange (9)";
    }

    void OnDestroy()
    {
        // The manager may already be gone during teardown, so it is checked first.
        if (ResourceMgr<Texture, TextureMgr>.Instance != null)
        {
            ResourceMgr<Texture, TextureMgr>.Instance.UnLoad(groupId);
        }
    }
}
