/*
 * Shows the saved store list PageSize names at a time with a page label. The previous and next
 * buttons call UpdatePanel with the neighbouring page, and UpdatePanel clamps the page itself.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// 精灵电脑（仓库）：分页列出仓库里的精灵
/// </summary>
public class UIStoreSelectPkmInStore : MonoBehaviour
{
    private const int PageSize = 6;

    [SerializeField]
    private UILabel labList;
    [SerializeField]
    private UILabel labPage;
    [SerializeField]
    private GameObject btnPrev;
    [SerializeField]
    private GameObject btnNext;

    private int m_Page;

    void Awake()
    {
        UIEventListener.Get(btnPrev).onClick = go => UpdatePanel(m_Page - 1);
        UIEventListener.Get(btnNext).onClick = go => UpdatePanel(m_Page + 1);
    }

    public void UpdatePanel(int page)
    {
        List<PokemonData> store = DataManager.I.currData.store;
        // Ceiling division with a minimum of one page: 13 pokemon give (13+5)/6 = 3 pages, and 0
        // pokemon give 1.
        int pageCount = System.Math.Max(1, (store.Count + PageSize - 1) / PageSize);
        // Out-of-range pages are clamped, so a next click on the last page just redraws that page.
        m_Page = page < 0 ? 0 : (page >= pageCount ? pageCount - 1 : page);
        StringBuilder sb = new StringBuilder();
        for (int i = m_Page * PageSize; i < store.Count && i < (m_Page + 1) * PageSize; i++)
        {
            sb.AppendLine(store[i].GetDatabase().GetName() + " Lv." + store[i].lv);
        }
        labList.text = sb.ToString().TrimEnd();
        labPage.text = (m_Page + 1) + "/" + pageCount;
        btnPrev.SetActive(m_Page > 0);
        btnNext.SetActive(m_Page < pageCount - 1);
    }
}
