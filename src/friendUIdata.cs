/*
 * Shows one entry of the friend list (icon, name and unread-message dot) and, when its background
 * is clicked, copies itself into the friend panel's chat header and opens the chat with that user
 * through FriendChat.
 */
using UnityEngine;

/// <summary>
/// 好友界面列表中的一项（好友或陌生人）：头像、名字、新消息红点，点击打开与他的聊天
/// </summary>
public class friendUIdata : MonoBehaviour
{
    [SerializeField] private GameObject bg;
    [SerializeField] private UISprite spIcon;
    [SerializeField] private UILabel labName;
    [SerializeField] private GameObject tips;

    public string userId;
    public string userName;
    public bool isFriend;

    void Awake()
    {
        UIEventListener.Get(bg).onClick = ClickBgGo;
    }

    public void SetUserNameAndUserId(string userId, string userName, string iconSprite, bool isFriend, bool showTips)
    {
        this.userId = userId;
        this.userName = userName;
        this.isFriend = isFriend;
        labName.text = userName;
        spIcon.spriteName = iconSprite;
        // The dot shows only when the caller asks for it and ChatSave holds unread messages for
        // this user, so a false showTips hides it whatever is unread.
        tips.SetActive(showTips && ChatSave.I.HasUnread(userId));
    }

    /// <summary>
    /// 刷新新消息红点
    /// </summary>
    public void UpdataTips()
    {
        tips.SetActive(ChatSave.I.HasUnread(userId));
    }

    /// <summary>
    /// 选中这一项，打开与他的聊天
    /// </summary>
    public void ClickBgGo(GameObject go)
    {
        // The panel's chat header is filled from this entry with showTips false, so the header
        // never shows a dot.
        Panel_FriendSys.Instance.chatData.SetUserNameAndUserId(userId, userName, spIcon.spriteName, isFriend, false);
        Panel_FriendSys.Instance.friendUIData = Panel_FriendSys.Instance.chatData;
        FriendChat.Instance.Open(userId, userName);
        tips.SetActive(false);
    }
}
