/*
 * Asks the friend server, through RemoteCommunicationMar, for the chat messages received while
 * offline. It stores each in ChatSave, and when any arrived it sets the unread flag, saves the
 * chats and shows the main panel's friend notice.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 登录后向好友服务器取离线期间收到的聊天消息
/// </summary>
public class requestOffLineChat
{
    private static requestOffLineChat _instance;

    public static requestOffLineChat I
    {
        get
        {
            if (_instance == null)
            {
                _instance = new requestOffLineChat();
            }
            return _instance;
        }
    }

    /// <summary>
    /// 请求 i(offLineRquest)；回复 4 状态、i 条数，每条 s 收信人、s 发信人、s 内容。无回复（服务器不提供）时什么都不做
    /// </summary>
    public void requestOFFline()
    {
        byte[] req = ByteTool.CombinData("i", Friendenum.offLineRquest);
        RemoteCommunicationMar.Instance.SendGameLogicMsg(req, GL_DAT_TYPE.DT_FRIENDS, data =>
        {
            if (data == null)
            {
                return;
            }
            // pos is passed by ref, so each SplitData call starts where the last one stopped:
            // first the status and count, then count groups of three strings.
            int pos = 0;
            List<object> head = ByteTool.SplitData(ref pos, "4i", data);
            // A nonzero status drops the reply with nothing stored.
            if (Convert.ToInt32(head[0]) != 0)
            {
                return;
            }
            int count = (int)head[1];
            for (int i = 0; i < count; i++)
            {
                List<object> msg = ByteTool.SplitData(ref pos, "sss", data);
                // The strings come in reply order: recipient, sender, content.
                ChatSave.I.chatContentAdd((string)msg[0], (string)msg[1], (string)msg[2]);
            }
            // With zero messages nothing is flagged, saved or shown.
            if (count > 0)
            {
                ChatSave.I.tipsActivate = true;
                NetVerUtil.Instance.SaveChatMessage(false, string.Empty, string.Empty, string.Empty);
                if (Panel_Main.Instance != null)
                {
                    Panel_Main.Instance.ShowFriendInfo(true);
                }
            }
        });
    }
}
