/*
 * Exchange panel for fragment item 3101. The first Show creates one ST_Exchange_Element per row of
 * the ST_ExchangeTable ScriptableObject under the grid, and later calls reuse those elements.
 * Every Show then refreshes the label with the held fragment count. The static Instance stays set
 * while this panel exists, so ChangeShowAmount can be called from outside.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 时空碎片兑换界面：用时空碎片（道具 3101）兑换奖励，每行一个 ST_Exchange_Element
/// </summary>
public class Panel_ST_Exchange : MonoBehaviour
{
    public static Panel_ST_Exchange Instance { get; private set; }

    /// <summary>时空碎片</summary>
    private const int DebrisId = 3101;

    [Serializable]
    public class ExchangeRow
    {
        public int awardId;
        public int getAmount = 1;
        public int needAmount;
        public string icon;
    }

    public class ExchangeTable : ScriptableObject
    {
        public List<ExchangeRow> rows = new List<ExchangeRow>();
    }

    [SerializeField]
    private GameObject root;
    [SerializeField]
    private UIGrid grid;
    [SerializeField]
    private GameObject elementPrefab;
    [SerializeField]
    private UILabel labDebris;
    [SerializeField]
    private GameObject btnClose;

    private readonly List<ST_Exchange_Element> m_Elements = new List<ST_Exchange_Element>();

    void Awake()
    {
        Instance = this;
        UIEventListener.Get(btnClose).onClick = ClickClose;
    }

    void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }

    public void Show()
    {
        root.SetActive(true);
        // Elements are built only while the list is empty, so reopening does not duplicate them. A
        // missing table leaves the list empty, and the next Show tries to load it again.
        if (m_Elements.Count == 0)
        {
            ExchangeTable table = Resources.Load<ExchangeTable>("ST_ExchangeTable");
            for (int i = 0; table != null && i < table.rows.Count; i++)
            {
                ExchangeRow row = table.rows[i];
                GameObject go = NGUITools.AddChild(grid.gameObject, elementPrefab);
                go.SetActive(true);
                ST_Exchange_Element element = go.GetComponent<ST_Exchange_Element>();
                // Each element gets the row's award id, the amount it grants and its fragment
                // cost.
                element.SetInfomation(row.awardId, row.getAmount, row.needAmount);
                element.SetTexture(row.icon);
                element.SetColor(true);
                m_Elements.Add(element);
            }
            // Called once after all rows are added, so the grid lays them out together.
            grid.Reposition();
        }
        ChangeShowAmount();
    }

    /// <summary>
    /// 刷新碎片数量（碎片不够时由行的兑换按钮提示）
    /// </summary>
    public void ChangeShowAmount()
    {
        labDebris.text = DataManager.I.currData.GetItemAmount(DebrisId, false).ToString();
    }

    private void ClickClose(GameObject go)
    {
        ResourceMgr<AudioClip, AudioManager>.Instance.ClickPlay(SoundType.Click);
        UISingleton<Panel_Money>.Instance.Show(false, 0f);
        GameUIControl.Instance.DeletePanel(gameObject);
    }
}
