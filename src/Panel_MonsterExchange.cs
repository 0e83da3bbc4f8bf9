/*
 * Trades fragment items for a pokemon, one row at a time from a ScriptableObject table loaded in
 * Awake. Show displays the current row's cost, the amount held and the pokemon's name, and Next
 * cycles through the rows. Exchange checks the held count and builds a random level-5 pokemon of
 * the row's kind. It adds the pokemon through CapturePokemon, deducts the fragments, confirms,
 * saves and redraws the panel.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 怪兽兑换：用怪兽碎片换精灵，一次显示一条，可翻到下一条
/// </summary>
public class Panel_MonsterExchange : MonoBehaviour
{
    private const int PokemonLevel = 5;

    [Serializable]
    public class ExchangeRow
    {
        public int debrisId;
        public int needAmount;
        public int pokemonId;
    }

    public class ExchangeTable : ScriptableObject
    {
        public List<ExchangeRow> rows = new List<ExchangeRow>();
    }

    [SerializeField]
    private GameObject root;
    [SerializeField]
    private UILabel labNeed;
    [SerializeField]
    private UILabel labPokemon;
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
        m_Table = Resources.Load<ExchangeTable>("MonsterExchangeTable");
        UIEventListener.Get(btnNext).onClick = ClickNext;
        UIEventListener.Get(btnExchange).onClick = ClickExchange;
        UIEventListener.Get(btnClose).onClick = ClickClose;
    }

    public void Show()
    {
        root.SetActive(true);
        // With no table or no rows, the labels are blanked and the exchange button is hidden, so
        // ClickExchange cannot be reached for an empty list.
        if (m_Table == null || m_Table.rows.Count == 0)
        {
            labNeed.text = string.Empty;
            labPokemon.text = string.Empty;
            btnExchange.SetActive(false);
            return;
        }
        ExchangeRow row = m_Table.rows[m_Index];
        GameData data = DataManager.I.currData;
        Item debris = MonoSingleton<ItemMgr>.Instance.GetItem(row.debrisId);
        // Shows the fragment name, the cost, and the held amount in brackets; a cost of 10 with 7
        // held reads as name x10 (7).
        labNeed.text = debris.GetName() + "x" + row.needAmount + " (" + data.GetItemAmount(row.debrisId) + ")";
        labPokemon.text = PokemonMgr.Instance.GetPokemonDataInDB(row.pokemonId).GetName();
        btnExchange.SetActive(true);
    }

    private void ClickNext(GameObject go)
    {
        ResourceMgr<AudioClip, AudioManager>.Instance.ClickPlay(SoundType.Click);
        if (m_Table != null && m_Table.rows.Count > 0)
        {
            // Wraps around: with 3 rows, index 2 goes back to 0.
            m_Index = (m_Index + 1) % m_Table.rows.Count;
        }
        Show();
    }

    private void ClickExchange(GameObject go)
    {
        ResourceMgr<AudioClip, AudioManager>.Instance.ClickPlay(SoundType.Click);
        ExchangeRow row = m_Table.rows[m_Index];
        GameData data = DataManager.I.currData;
        if (data.GetItemAmount(row.debrisId) < row.needAmount)
        {
            UISingleton<UIConfirmationBox>.Instance.Show(Localization.Get("k8371"), null);
            return;
        }
        PokemonData pd = PokemonMgr.Instance.GetPokemonDataInDB(row.pokemonId).RandomPokemon(PokemonLevel);
        if (!data.CapturePokemon(pd))
        {
            Debug.LogWarning("兑换精灵失败：" + row.pokemonId);
            return;
        }
        // Fragments are deducted only after CapturePokemon returns true, so a failed capture
        // leaves the player's items unchanged.
        data.UpdateItemAmount(row.debrisId, -row.needAmount);
        UISingleton<UIConfirmationBox>.Instance.Show(labPokemon.text, null);
        DataManager.I.TrySaveGameData(null);
        Show();
    }

    private void ClickClose(GameObject go)
    {
        ResourceMgr<AudioClip, AudioManager>.Instance.ClickPlay(SoundType.Click);
        UISingleton<Panel_Money>.Instance.Show(false, 0f);
        GameUIControl.Instance.DeletePanel(gameObject);
    }
}
