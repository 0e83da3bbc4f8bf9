/*
 * Pages through PokemonMgr's whole pokemon table as a grid, and each page holds as many entries as
 * there are nodes, starting at page × node count. Slots past the table end are hidden, entries the
 * player owns show their icon and name, and entries not owned show the unknown icon. Prev and Next
 * call ShowPage, which ignores out-of-range pages. Clicking an owned slot opens Panel_HBMsg for
 * that entry.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 图鉴界面：打开到指定的页与条目；按图鉴表一页一页显示精灵格子（有的精灵显示头像和名字，没有的显示问号），点有的精灵打开图鉴简介
/// </summary>
public class Panel_Handbook : MonoBehaviour
{
    [SerializeField]
    private List<HandbookNode> nodes = new List<HandbookNode>();
    [SerializeField]
    private GameObject btnPrev;
    [SerializeField]
    private GameObject btnNext;
    [SerializeField]
    private GameObject btnClose;

    private int m_Page;

    private int m_Index;

    void Awake()
    {
        UIEventListener.Get(btnPrev).onClick = go => ShowPage(m_Page - 1);
        UIEventListener.Get(btnNext).onClick = go => ShowPage(m_Page + 1);
        UIEventListener.Get(btnClose).onClick = ClickClose;
        foreach (HandbookNode node in nodes)
        {
            UIEventListener.Get(node.gameObject).onClick = ClickNode;
        }
    }

    public void Init(int page, int index)
    {
        m_Page = page;
        m_Index = index;
        ShowPage(page);
    }

    private void ShowPage(int page)
    {
        List<PokemonDataInDB> all = PokemonMgr.Instance.pokemons;
        // Rejects a page whose first slot lies past the table. With 12 nodes and 30 entries, pages
        // 0 to 2 pass, while page 3 gives 36 ≥ 30 and returns without changing m_Page, so Prev and
        // Next stop at the ends.
        if (page < 0 || page * nodes.Count >= all.Count)
        {
            return;
        }
        m_Page = page;
        for (int i = 0; i < nodes.Count; i++)
        {
            PokemonDataInDB db = GetEntry(i);
            if (db == null)
            {
                nodes[i].HideAll();
            }
            else if (Has(db))
            {
                nodes[i].ShowElvesIcon(db.icon, db.GetName(), true);
            }
            else
            {
                nodes[i].ShowUnknownIcon();
            }
        }
    }

    /// <summary>当前页第 i 格的精灵，超出图鉴表为空</summary>
    private PokemonDataInDB GetEntry(int i)
    {
        // Example: page 2, slot 5 with 12 nodes gives table index 29.
        int n = m_Page * nodes.Count + i;
        List<PokemonDataInDB> all = PokemonMgr.Instance.pokemons;
        return n < all.Count ? all[n] : null;
    }

    /// <summary>背包或仓库里有这种精灵</summary>
    private static bool Has(PokemonDataInDB db)
    {
        // Ownership means any pokemon in AllPokemons with the same hashId.
        return DataManager.I.currData.AllPokemons().Exists(pd => pd.hashId == db.hashId);
    }

    private void ClickNode(GameObject go)
    {
        // The clicked node's position in the list gives its slot on the current page.
        PokemonDataInDB db = GetEntry(nodes.IndexOf(go.GetComponent<HandbookNode>()));
        if (db == null || !Has(db))
        {
            return;
        }
        ResourceMgr<AudioClip, AudioManager>.Instance.ClickPlay(SoundType.Click);
        GameUIControl.Instance.LoadUINoMaskNP(GameUIType.Panel_HBMsg, ui => ui.GetComponent<Panel_HBMsg>().Show(db));
    }

    private void ClickClose(GameObject go)
    {
        ResourceMgr<AudioClip, AudioManager>.Instance.ClickPlay(SoundType.Click);
        GameUIControl.Instance.DeletePanel(gameObject);
    }
}
