/*
 * Lists exclusive equipment from the current save as label rows cloned from a hidden template, and
 * a click hands the chosen item to the backpack selection panel. Start builds the list and
 * UpdatePanel rebuilds it. equips and rows are filled in the same order, which lets ClickEquip map
 * a clicked row back to its item. Closing goes through GameUIControl.DeletePanel, and OnDestroy
 * resets isUseExclusiveEquipment when a current save exists.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 专属装备界面：列出背包中的专属装备，点选后到背包选择界面挑一只可以装备它的精灵
/// </summary>
public class Panel_ExclusiveEquipment : UISingleton<Panel_ExclusiveEquipment>
{
    //为真时可以点选装备去穿戴
    public bool canAdd = true;

    [SerializeField]
    private GameObject btnClose;

    [SerializeField]
    private UITable table;

    [SerializeField]
    private UILabel itemTemplate;

    private List<GameObject> rows = new List<GameObject>();

    private List<ItemData> equips = new List<ItemData>();

    private void Awake()
    {
        UIEventListener.Get(btnClose).onClick = go => GameUIControl.Instance.DeletePanel(gameObject);
        itemTemplate.gameObject.SetActive(false);
    }

    private void Start()
    {
        UpdatePanel();
    }

    private void OnDestroy()
    {
        if (DataManager.I != null && DataManager.I.currData != null)
        {
            DataManager.I.currData.isUseExclusiveEquipment = false;
        }
        _instance = null;
    }

    /// <summary>
    /// 重新列出背包中的专属装备
    /// </summary>
    public void UpdatePanel()
    {
        // Old rows are destroyed and the list is cleared before rebuilding, so IndexOf only sees
        // current rows.
        for (int i = 0; i < rows.Count; i++)
        {
            Destroy(rows[i]);
        }
        rows.Clear();
        equips = DataManager.I.currData.GetItems(ItemType.ExclusiveEquipment);
        for (int i = 0; i < equips.Count; i++)
        {
            GameObject row = NGUITools.AddChild(table.gameObject, itemTemplate.gameObject);
            row.SetActive(true);
            row.name = "equip" + i;
            // Two equips give rows equip0 and equip1, each labelled with the item name and count,
            // such as "name x3".
            row.GetComponent<UILabel>().text = equips[i].Get().GetName() + " x" + equips[i].amount;
            UIEventListener.Get(row).onClick = ClickEquip;
            rows.Add(row);
        }
        table.Reposition();
    }

    private void ClickEquip(GameObject go)
    {
        // While canAdd is false, clicks do nothing.
        if (!canAdd)
        {
            return;
        }
        ItemData data = equips[rows.IndexOf(go)];
        // Open runs this callback synchronously, so the selection panel receives the chosen
        // ItemData as soon as it is active.
        GameUIControl.Instance.LoadUIToPoolNP(GameUIType.Backpack_SelectPanel, bp_select =>
        {
            bp_select.GetComponent<Panel_Backpack_SelectPanel>().Show(data);
        });
    }
}
