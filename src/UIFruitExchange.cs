/*
 * Steps through exchange rows loaded from the FruitExchangeTable resource, one row at a time.
 * UpdatePanel shows the row at m_Index together with the owned count of the needed item. Next
 * wraps the index around. Exchange removes the needed items, adds the reward, reports it through
 * GetAwardsManager, then redraws.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 果子兑换：用几个果子换另一种道具，一次显示一条，可翻到下一条
/// </summary>
public class UIFruitExchange : MonoBehaviour
{
    /// <summary>
    /// One exchange recipe: needAmount of needItemId gives getAmount of getItemId, where getAmount
    /// defaults to 1.
    /// </summary>
    [Serializable]
    public class ExchangeRow
    {
        public int needItemId;
        public int needAmount;
        public int getItemId;
        public int getAmount = 1;
    }

    /// <summary>
    /// Asset that holds every recipe; its list starts empty, not null.
    /// </summary>
    public class ExchangeTable : ScriptableObject
    {
        public List<ExchangeRow> rows = new List<ExchangeRow>();
    }

    [SerializeField]
    private UILabel labNeed;
    [SerializeField]
    private UILabel labGet;
    [SerializeField]
    private GameObject btnNext;
    [SerializeField]
    private GameObject btnExchange;
    [SerializeField]
    private GameObject btnClose;

    private ExchangeTable m_Table;
    private int m_Index;

    void Awake()
    {
        m_Table = Resources.Load<ExchangeTable>("FruitExchangeTable");
        UIEventListener.Get(btnNext).onClick = ClickNext;
        UIEventListener.Get(btnExchange).onClick = ClickExchange;
        UIEventListener.Get(btnClose).onClick = ClickClose;
    }

    public void UpdatePanel()
    {
        // With no table or no rows, both labels are blanked and the exchange button is hidden.
        if (m_Table == null || m_Table.rows.Count == 0)
        {
            labNeed.text = string.Empty;
            labGet.text = string.Empty;
            btnExchange.SetActive(false);
            return;
        }
        ExchangeRow row = m_Table.rows[m_Index];
        GameData data = DataManager.I.currData;
        ItemMgr items = MonoSingleton<ItemMgr>.Instance;
        // Example: an item named Apple with needAmount 5 while the player owns 3 gives the text
        // "Applex5 (3)".
        labNeed.text = items.GetItem(row.needItemId).GetName() + "x" + row.needAmount + " (" + data.GetItemAmount(row.needItemId) + ")";
        labGet.text = items.GetItem(row.getItemId).GetName() + "x" + row.getAmount;
        btnExchange.SetActive(true);
    }

    private void ClickNext(GameObject go)
    {
        ResourceMgr<AudioClip, AudioManager>.Instance.ClickPlay(SoundType.Click);
        if (m_Table != null && m_Table.rows.Count > 0)
        {
            // Wraps back to the first row: with 3 rows, index 2 goes to 0.
            m_Index = (m_Index + 1) % m_Table.rows.Count;
        }
        UpdatePanel();
    }

    private void ClickExchange(GameObject go)
    {
        ResourceMgr<AudioClip, AudioManager>.Instance.ClickPlay(SoundType.Click);
        ExchangeRow row = m_Table.rows[m_Index];
        GameData data = DataManager.I.currData;
        // The amount is checked before anything is spent, so a refused exchange changes no counts.
        if (data.GetItemAmount(row.needItemId) < row.needAmount)
        {
            UISingleton<UIConfirmationBox>.Instance.Show(Localization.Get("k8371"), null);
            return;
        }
        data.UpdateItemAmount(row.needItemId, -row.needAmount);
        data.UpdateItemAmount(row.getItemId, row.getAmount);
        Item item = MonoSingleton<ItemMgr>.Instance.GetItem(row.getItemId);
        MonoSingleton<GetAwardsManager>.Instance.SetAwardsItem(row.getAmount, item.database.icon, item.GetName(), row.getItemId);
        UpdatePanel();
    }

    private void ClickClose(GameObject go)
    {
        ResourceMgr<AudioClip, AudioManager>.Instance.ClickPlay(SoundType.Click);
        UISingleton<Panel_Money>.Instance.Show(false, 0f);
        GameUIControl.Instance.DeletePanel(gameObject);
    }
}
