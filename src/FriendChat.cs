/*
 * Shows the chat history with one contact, sends new lines to the game-logic server, and lets the
 * player block a stranger or open the contact's space. Open stores the contact id that every other
 * member reads, so it must run before LoadChatContent, sending or blocking are meaningful. Reading
 * the history marks each line read. A sent line is written to the local history only after the
 * server answers with non-null data.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 好友界面中的聊天窗：与选中对象的聊天记录，打开即为已读
/// </summary>
public class FriendChat : MonoBehaviour
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy only while it still points to this component, so a
    /// newer instance is not wiped.
    /// </summary>
    public static FriendChat Instance { get; private set; }

    [SerializeField] private GameObject root;
    [SerializeField] private UILabel labTitle;
    [SerializeField] private UILabel labContent;
    [SerializeField] private UIInput inputChat;
    [SerializeField] private GameObject btnSend;
    [SerializeField] private GameObject btnShield;      //  屏蔽陌生人：之后他的消息不再收
    [SerializeField] private GameObject btnSpace;       //  查看对方的个性空间

    /// <summary>
    /// Null until Open is first called; chatParent uses it to tell whether a chat is showing.
    /// </summary>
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
        UIEventListener.Get(btnSend).onClick = ClickSend;
        UIEventListener.Get(btnShield).onClick = ClickShield;
        // The lambda reads friendId at click time, so it opens the space of whichever contact is
        // open then.
        UIEventListener.Get(btnSpace).onClick = go => PokemonRentMgr.Instance.ToViewOtherSpace(friendId, true);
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
        // The block button is shown only when the contact is not in the friend list.
        btnShield.SetActive(!friendshiti.friendId.Contains(friendId));
        LoadChatContent();
    }

    /// <summary>
    /// 重新显示当前聊天记录
    /// </summary>
    public void LoadChatContent()
    {
        List<string> lines = new List<string>();
        foreach (ChatSave.ChatLine line in ChatSave.I.GetChat(friendId))
        {
            // Lines whose sender equals friendId show the chat title as the name, and all others
            // show own id, e.g. "12:30 Name: hi".
            lines.Add(line.time + " " + (line.senderId == friendId ? labTitle.text : ChatSave.I.myID) + ": " + line.content);
            line.isRead = true;
        }
        labContent.text = string.Join("\n", lines);
    }

    /// <summary>
    /// 发送聊天：i friendchat, s 对方ID, s 内容；回复 4 状态, s "true"。发出后存进自己的聊天记录
    /// </summary>
    private void ClickSend(GameObject go)
    {
        // Only an exactly empty string is skipped; whitespace-only text is still sent.
        string text = inputChat.value;
        if (text == string.Empty)
        {
            return;
        }
        // The recipient is captured now because the player may switch to another chat before the
        // reply arrives.
        string to = friendId;
        byte[] req = ByteTool.CombinData("iss", Friendenum.friendchat, to, text);
        RemoteCommunicationMar.Instance.SendGameLogicMsg(req, GL_DAT_TYPE.DT_FRIENDS, data =>
        {
            if (data == null)
            {
                return;
            }
            NetVerUtil.Instance.SaveChatMessage(true, to, text, System.DateTime.Now.ToString("HH:mm"));
            // Redraws only if that chat is still open; otherwise the line is just stored.
            if (friendId == to)
            {
                LoadChatContent();
            }
        });
        // The input is cleared as soon as the request is queued, without waiting for the reply.
        inputChat.value = string.Empty;
    }

    private void ClickShield(GameObject go)
    {
        // The id goes onto NetVerUtil's shield list, and the button is hidden so it is not offered
        // again in this open chat.
        NetVerUtil.Instance.shieldNotFriendChatIDList.Add(friendId);
        btnShield.SetActive(false);
    }
}
