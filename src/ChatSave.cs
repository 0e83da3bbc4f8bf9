/*
 * In-memory friend chat log for one account, reached through the settable static I. Received lines
 * store the sender as both friendId and senderId and start unread. Sent lines use myID as sender
 * and are marked read. Senders not found in friendshiti.friendId are listed once in notFriendIDUI.
 * GetChat and HasUnread filter the single chatLines list by friendId.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 一个账号的好友聊天记录（以 JSON 存档）：收发的消息、发过消息的陌生人、是否有新消息提示
/// </summary>
public class ChatSave
{
    [Serializable]
    public class ChatLine
    {
        public string friendId;     //  聊天对象
        public string senderId;     //  发送者（自己或对方）
        public string content;
        public string time;
        public bool isRead;
    }

    public static ChatSave I { get; set; } = new ChatSave();

    public string myID = string.Empty;
    public bool tipsActivate;                                   //  有新消息（主界面好友按钮提示）
    public List<string> notFriendIDUI = new List<string>();     //  发过消息的陌生人
    public List<ChatLine> chatLines = new List<ChatLine>();

    /// <summary>
    /// 收到 senderId 发给 userId（自己）的消息
    /// </summary>
    public void chatContentAdd(string userId, string senderId, string content)
    {
        // A received line is stamped with the local clock as HH:mm, e.g. "09:05", while sent lines
        // take the time the caller passes.
        chatLines.Add(new ChatLine { friendId = senderId, senderId = senderId, content = content, time = DateTime.Now.ToString("HH:mm") });
        // The stranger list gets a sender only once, and only while they are absent from the
        // friend list.
        if (!friendshiti.friendId.Contains(senderId) && !notFriendIDUI.Contains(senderId))
        {
            notFriendIDUI.Add(senderId);
        }
    }

    /// <summary>
    /// 自己发给 friendId 的消息
    /// </summary>
    public void my_conten(string friendId, string text, string time)
    {
        chatLines.Add(new ChatLine { friendId = friendId, senderId = myID, content = text, time = time, isRead = true });
    }

    public void DeleteMyChatMessage()
    {
        // myID is kept; only the lines, the stranger list and the tip flag are reset.
        chatLines.Clear();
        notFriendIDUI.Clear();
        tipsActivate = false;
    }

    public List<ChatLine> GetChat(string friendId)
    {
        // FindAll returns a new list in the order added, and an empty one when nothing matches.
        return chatLines.FindAll(line => line.friendId == friendId);
    }

    public bool HasUnread(string friendId)
    {
        return chatLines.Exists(line => line.friendId == friendId && !line.isRead);
    }
}
