using UnityEngine;

/// <summary>
/// 图鉴界面：打开到指定的页与条目
/// </summary>
public class Panel_Handbook : MonoBehaviour
{
    private int m_Page;

    private int m_Index;

    public void Init(int page, int index)
    {
        m_Page = page;
        m_Index = index;
    }
}
