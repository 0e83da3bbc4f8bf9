/*
 * View for one mall cell: the owner pushes each field in through the setters, and the icon names
 * can be read back. Two price labels share one slot. The string overload shows the real-money
 * label and the int overload shows the in-game amount; each hides the other. HashId is the key
 * GetItem looks up in ItemMgr.
 */
using UnityEngine;

/// <summary>
/// 商城里的一个商品格：图标、名称、描述、数量、价格和付款图标、购买按钮
/// </summary>
public class UIMallItem : MonoBehaviour
{
    private const string DiamondIcon = "icon_diamond";
    private const string GoldIcon = "icon_gold";

    public GameObject btn_buy;

    /// <summary>真实货币价格（充值）</summary>
    public UILabel lab_forDiamond;

    [SerializeField]
    private UILabel lab_payAmount;

    [SerializeField]
    private UILabel lab_des;

    [SerializeField]
    private UILabel lab_name;

    [SerializeField]
    private UILabel lab_down;

    [SerializeField]
    private UILabel lab_buy;

    [SerializeField]
    private UISprite sp_payType;

    [SerializeField]
    private UISprite sp_icon;

    public int HashId { get; set; }

    public Item GetItem()
    {
        ItemMgr items = MonoSingleton<ItemMgr>.Instance;
        // Returns null when ItemMgr has not been created; otherwise it returns whatever ItemMgr
        // gives for HashId.
        return items != null ? items.GetItem(HashId) : null;
    }

    public void SetPayAmount(string price)
    {
        lab_forDiamond.text = price;
        lab_forDiamond.gameObject.SetActive(true);
        lab_payAmount.gameObject.SetActive(false);
    }

    public void SetPayAmount(int price)
    {
        lab_payAmount.text = price.ToString();
        lab_payAmount.gameObject.SetActive(true);
        lab_forDiamond.gameObject.SetActive(false);
    }

    public void SetItemDes(string des)
    {
        lab_des.text = des;
    }

    public void SetItemName(string itemName)
    {
        lab_name.text = itemName;
    }

    /// <summary>
    /// 右下角的 "xN"
    /// </summary>
    public void SetDownLab(bool show, int number)
    {
        lab_down.gameObject.SetActive(show);
        // The text is set even while the label is hidden, so showing it later displays the last
        // number given.
        lab_down.text = "x" + number;
    }

    public void SetPayTypeIcon(Mall.TypeForBuy type)
    {
        switch (type)
        {
            case Mall.TypeForBuy.Diamond:
                sp_payType.spriteName = DiamondIcon;
                sp_payType.gameObject.SetActive(true);
                break;
            case Mall.TypeForBuy.Gold:
                sp_payType.spriteName = GoldIcon;
                sp_payType.gameObject.SetActive(true);
                break;
            // Any other pay type hides the icon and clears its name, so GetPayTypeIcon then
            // returns an empty string.
            default:
                sp_payType.spriteName = string.Empty;
                sp_payType.gameObject.SetActive(false);
                break;
        }
    }

    public void SetLabBuy(string text)
    {
        lab_buy.text = text;
    }

    public void SetIconToSp(string spriteName)
    {
        sp_icon.spriteName = spriteName;
    }

    public string GetIconName()
    {
        return sp_icon.spriteName;
    }

    public string GetPayTypeIcon()
    {
        return sp_payType.spriteName;
    }
}
