using System;
using UnityEngine;

/// <summary>
/// 助战精灵列表界面：好友的或系统的助战精灵（服务器发来的信息），分页显示
/// </summary>
public class Panel_PokemonRentOtherPlayer : UISingleton<Panel_PokemonRentOtherPlayer>
{
    public Action closeAction;

    /// <summary>
    /// 当前显示的是好友的助战精灵（否则是系统的）
    /// </summary>
    public bool isClickFriendBtn = true;

    [SerializeField]
    private UILabel labInfo;

    [SerializeField]
    private UILabel labPage;

    private string m_Info = string.Empty;

    public void GetFriendInfoFromServer(string info)
    {
        isClickFriendBtn = true;
        m_Info = info;
    }

    public void GetSystemInfoFromServer(string info)
    {
        m_Info = info;
    }

    public void UpdatePanel(int page)
    {
        root.SetActive(true);
        labPage.text = page.ToString();
        labInfo.text = m_Info;
    }

    void OnDestroy()
    {
        _instance = null;
        if (closeAction != null)
        {
            closeAction();
        }
    }
}
