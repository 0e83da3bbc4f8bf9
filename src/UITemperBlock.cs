/*
 * Lists the bag's temper items as rows, lets the player use one on UIAbilityMenu.current after a
 * confirmation, then plays an animation and offers to reopen the list or visit the mall.
 * UpdatePanel builds the rows at once but fills itemIds only after the icon batch loads, and the
 * accept handler pairs rows with ids by index. Icons live in ItemIconGroup, which Release frees,
 * while rows are destroyed through DestroyTableChild.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UITemperBlock : MonoSingleton<UITemperBlock>
{
    #region field & def
    /// <summary>
    /// Localization key of the tip shown after use, formatted with the pet's name and its new
    /// temper.
    /// </summary>
    public const string TipKey = "k8044";
    /// <summary>
    /// Texture group shared with UITemperItem, which reads icons from it; Release unloads it.
    /// </summary>
    public const int ItemIconGroup = 503;

    [SerializeField] GameObject root;
    [SerializeField] UIScrollView sv;
    [SerializeField] UITable table;
    [SerializeField] GameObject prefab;
    [SerializeField] GameObject btnBack;

    /// <summary>
    /// Row components in table order; itemIds holds the matching item hashIds once the icons have
    /// loaded.
    /// </summary>
    List<UITemperItem> items = new List<UITemperItem>();
    List<int> itemIds = new List<int>();
    int selected = -1;
    #endregion

    #region MonoBehaviour methods
    void Awake()
    {
        UIEventListener.Get(btnBack).onClick = ClickButtonBack;
    }

    /// <summary>
    /// Hides the panel, releases textures and destroys the rows before refreshing the ability menu,
    /// so a later Open starts from an empty table.
    /// </summary>
    void ClickButtonBack(GameObject go)
    {
        root.SetActive(false);
        Release();
        DestroyTableChild();
        // back to UIAbilityMenu
        UISingleton<UIAbilityMenu>.Instance.UpdatePanel();
    }
    #endregion

    #region public methods
    public void Open()
    {
        root.SetActive(true);
        UpdatePanel();
    }

    /// <summary>
    /// Rows are added without removing existing children, so the table must be emptied first, as
    /// ClickButtonBack and ShowTips do.
    /// </summary>
    public void UpdatePanel()
    {
        items.Clear();
        List<ItemData> temperItemsInBag = DataManager.I.currData.GetTemperItems();
        for (int i = 0, imax = temperItemsInBag.Count; i < imax; ++i)
        {
            items.Add(NGUITools.AddChild(table.gameObject, prefab).GetComponent<UITemperItem>());
            UITemperItem uiTemperItem = items[i].GetComponent<UITemperItem>();
            UIEventListener.Get(uiTemperItem.accept).onClick = ClickBtnAccept;
            uiTemperItem.num.text = Convert.ToString(temperItemsInBag[i].amount);
            uiTemperItem.temperName.text = temperItemsInBag[i].Get().GetName();
            uiTemperItem.temperDescript.text = temperItemsInBag[i].Get().GetDesc();
        }
        table.Reposition();
        sv.ResetPosition();
        // Load Icon
        itemIds.Clear();
        List<string> images = new List<string>();
        for (int i = 0, imax = temperItemsInBag.Count; i < imax; ++i)
        {
            images.Add(temperItemsInBag[i].Get().database.icon);
        }
        // The ids are recorded only in this load callback, so until the icons finish loading
        // itemIds is empty and SelectItem reports no selection.
        ResourceMgr<Texture, TextureMgr>.Instance.LoadUncompressed(images, ItemIconGroup, () =>
        {
            int id = 0;
            for (int i = 0, imax = temperItemsInBag.Count; i < imax; ++i)
            {
                id = i < imax ? temperItemsInBag[i].hashId : -1;
                // Only positive ids go into itemIds; each row still gets UpdatePanel with its id,
                // and a zero id is logged.
                if (id > 0)
                {
                    itemIds.Add(temperItemsInBag[i].hashId);
                }
                else if (id == 0)
                {
                    Debug.LogWarning("[Error] item id = 0");
                }
                items[i].UpdatePanel(id);
            }
        });
    }

    void ClickBtnAccept(GameObject go)
    {
        GameObject parent = go.transform.parent.gameObject;
        UITemperItem temperitem = go.transform.parent.GetComponent<UITemperItem>();

        // 获取下标
        int selected = items.IndexOf(temperitem);
        // IndexOf gives -1 when the button's parent is not a current row, and then nothing
        // happens.
        if (selected < 0)
        {
            return;
        }

        Action ok = () =>
        {
            int itemId = itemIds[selected];
            // The card is used only if the bag still holds at least one; the amount drops by one
            // after the use whatever ret is.
            if (itemId > 0 && DataManager.I.currData.GetItemAmount(itemId, false) > 0)
            {
                bool ret = false;
                Item item = MonoSingleton<ItemMgr>.Instance.GetItem(itemId);
                if (item != null)
                {
                    TemperCard card = item as TemperCard;
                    if (card != null)
                    {
                        ret = card.UseTemperCard(UIAbilityMenu.current);
                        DataManager.I.currData.UpdateItemAmount(itemId, -1);
                    }
                }
                List<ItemData> temperItemsInBag = DataManager.I.currData.GetTemperItems();
                // If any temper item in the bag has run out, the pressed row is destroyed and
                // dropped from items.
                for (int l = 0, lmax = temperItemsInBag.Count; l < lmax; ++l)
                {
                    if (temperItemsInBag[l].amount <= 0)
                    {
                        GameObject.Destroy(parent);
                        items.Remove(temperitem);
                    }
                }
                if (ret)
                {
                    StartCoroutine(ShowTips());
                }
            }
        };

        UISingleton<UIConfirmationBox>.Instance.Show(Localization.Get("k6016"), Localization.Get("k8008"), Localization.Get("k8007"), ok);
    }

    public bool SelectItem(UITemperItem ui)
    {
        int index = items.IndexOf(ui);
        // Example: with three rows but two loaded ids, index 2 gives -1 and false; an unknown row
        // gives IndexOf -1 and also false.
        selected = index < itemIds.Count ? index : -1;
        return selected >= 0;
    }

    void OnDestroy()
    {
        _instance = null;
        Release();
    }

    public void Release()
    {
        for (int i = 0, imax = items.Count; i < imax; ++i)
        {
            items[i].Release();
        }
        if (ResourceMgr<Texture, TextureMgr>.Instance != null)
        {
            ResourceMgr<Texture, TextureMgr>.Instance.UnLoad(ItemIconGroup);
        }
    }

    public void DestroyTableChild()
    {
        Transform parent = table.transform;
        for (int i = parent.childCount - 1; i >= 0; --i)
        {
            Destroy(parent.GetChild(i).gameObject);
        }
    }
    #endregion

    #region private methods
    IEnumerator OpenShop()
    {
        yield return new WaitForSeconds(0.1f);
        UISingleton<UIConfirmationBox>.Instance.Show(Localization.Get("k8061"), Localization.Get("k8062"), Localization.Get("k8007"), () =>
        {
            UISingleton<Panel_Money>.Instance.Show(true);
            GameUIControl.Instance.LoadUINP(GameUIType.panel_Mall, (GameObject ui) =>
            {
                Panel_Mall.Instance.Show(Mall.GroupType.Boutique, true);
                GameUIControl.Instance.DeletePanel(gameObject);
            });
        });
    }

    IEnumerator ShowTips()
    {
        yield return new WaitForSeconds(0.1f);
        // The list is torn down before the animation, so the OK branch rebuilds it through Open
        // only when temper items remain, and otherwise offers the shop.
        root.SetActive(false);
        DestroyTableChild();
        Release();

        MonoSingleton<UITemperAnim>.Instance.Play(() =>
        {
            UISingleton<UIConfirmationBox>.Instance.Show(string.Format(Localization.Get(TipKey), UIAbilityMenu.current.GetDatabase().GetName(), UIAbilityMenu.current.GetTemper()), Localization.Get("k8043"), Localization.Get("k8008"), () =>
            {
                if (DataManager.I.currData.HasTemperItems())
                {
                    Open();
                }
                else
                {
                    StartCoroutine(OpenShop());
                }
            }, UISingleton<UIAbilityMenu>.Instance.UpdatePanel);
        });
    }
    #endregion
}
