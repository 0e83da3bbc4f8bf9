/*
 * Two item slot views for grids. ItemNode shows an icon with a count label. ItemNode2 shows an
 * icon with grade stars, a level label and a background chosen from the item's index list. Both
 * track whether a slot is filled through bUsing. Hide turns off the parent BoxCollider so empty
 * slots take no clicks, and Show turns it back on, so each slot must go through Show again to
 * become clickable.
 */
using System.Collections.Generic;
using UnityEngine;
using DataLoader;
using DataLoader.Impl;

/// <summary>
/// 道具节点
/// </summary>
public class ItemNode : MonoBehaviour
{
    public UISprite itemIcon;
    public UILabel number;
    /// <summary>
    /// True between Show and Hide; it can only be set by those two methods.
    /// </summary>
    public bool bUsing { get; private set; }

    [HideInInspector]
    public ItemData data;
    /// <summary>
    /// Drops the references when the object is destroyed; Hide or Show called after this would hit
    /// null fields.
    /// </summary>
    void OnDestroy()
    {
        itemIcon = null;
        number = null;
        data = null;
    }
    public void Hide()
    {
        bUsing = false;
        itemIcon.spriteName = string.Empty;
        number.gameObject.SetActive(false);
        itemIcon.GetComponentInParent<BoxCollider>().enabled = false; //防止给材料时，空的点击窗口

    }
    /// <summary>
    /// A num of -1, or Panel_Backpack.OpenBPrec being true, hides the count label. The label text
    /// is still set afterwards, so -1 leaves "-1" in the hidden label.
    /// </summary>
    public void Show(string tex, int num)
    {
        itemIcon.GetComponentInParent<BoxCollider>().enabled = true;
        if (-1 == num || Panel_Backpack.OpenBPrec == true)
        {
            number.gameObject.SetActive(false);
        }
        else
        {
            number.gameObject.SetActive(true);
        }

        bUsing = true;
        itemIcon.spriteName = tex;
        number.text = num.ToString();
    }
}

public class ItemNode2 : MonoBehaviour
{
    [SerializeField]
    UISprite itemBg;
    public UISprite itemIcon;
    [SerializeField]
    List<UISprite> star;
    [HideInInspector]
    public ItemData data;

    public UILabel lab_lv;

    public bool bUsing { get; private set; }



    /// <summary>
    /// Unlike ItemNode.Hide, this also clears data and hides the level label and every star.
    /// </summary>
    public void Hide()
    {
        data = null;
        itemIcon.GetComponentInParent<BoxCollider>().enabled = false; //防止给材料时，空的点击窗口
        bUsing = false;
        itemIcon.spriteName = string.Empty;
        lab_lv.gameObject.SetActive(false);
        for (int i = 0; i < star.Count; i++)
        {
            star[i].gameObject.SetActive(false);
        }

    }

    /// <summary>
    /// A grade of -1 hides all stars and leaves the level label as it was. Otherwise every star is
    /// shown, with the first grade of them filled: for grade 2 with five stars, stars 0 and 1 get
    /// "bp- star1" and stars 2 to 4 get "bp- star2".
    /// </summary>
    public void Show(string str, ItemData itemData)
    {
        bUsing = true;
        data = itemData;
        itemIcon.GetComponentInParent<BoxCollider>().enabled = true;


        if (itemData.grade == -1)
        {
            for (int i = 0; i < star.Count; i++)
            {
                star[i].gameObject.SetActive(false);
            }
        }
        else
        {
            for (int i = 0; i < star.Count; i++)
            {
                star[i].gameObject.SetActive(true);

                if (i < itemData.grade)
                {
                    star[i].spriteName = "bp- star1";
                }
                else
                {
                    star[i].spriteName = "bp- star2";
                }
            }
           lab_lv.gameObject.SetActive(true);
           lab_lv.text = itemData.lv.ToString();
        }
        itemIcon.spriteName = str;
        // The background is "g_7" when indexList has exactly two entries and "g_6" otherwise, so
        // itemData and its indexList must be non-null.
        if (data.indexList.Count == 2)
        {
            itemBg.spriteName = "g_7";
        }
        else
        {
            itemBg.spriteName = "g_6";
        }
    }
}
