using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 好友界面中的聊天窗：与选中对象的聊天记录，打开即为已读
/// </summary>
public class FriendChat : MonoBehaviour
{
    public static FriendChat Instance { get; private set; }

    [SerializeField] private GameObject root;
    [SerializeField] private UILabel labTitle;
    [SerializeField] private UILabel labContent;

    private string friendId;

    /// <summary>
    /// 聊天内容的父节点，没有打开聊天时为空
    /// </summary>
    public Transform chatParent
    {
        get { return friendId != null ? labContent.transform : null; }
    }

    void Awake()
    {
        Instance = this;
        root.SetActive(false);
    }

    void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }

    public void Open(string friendId, string friendName)
    {
        this.friendId = friendId;
        labTitle.text = friendName;
        root.SetActive(true);
        LoadChatConten1();
    }

    /// <summary>
    /// 重新显示当前聊天记录
    /// </summary>
    public void LoadChatConten1()
    {
        List<string> lines = new List<string>();
        foreach (ChatSave.ChatLine line in ChatSave.I.GetChat(friendId))
        {
            lines.Add(line.time + " " + (line.senderId == friendId ? labTitle.text : ChatSave.I.myID) + ": " + line.content);
            line.isRead = true;
        }
        labContent.text = string.Join("\n", lines);
    }
}
