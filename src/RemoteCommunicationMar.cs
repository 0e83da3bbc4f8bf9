// The logic/socket server's client: connectivity flag, activation and CAPTCHA codes, password reset, the
// game-logic channels (GL_DAT_TYPE: cloud save, friends, assist pokemon), system mail, and the pushes
// (chat, friend requests) the server may send.
//
// Wire format (TCP, net.NetFrame frames; numbers little-endian, strings and blocks as ByteTool packs them):
//     request  int32 seq | int32 LogicCommand | s account | payload
//     answer   int32 seq | int32 LogicCommand | uint32 status | payload      (status 0 = done)
//     push     int32 0   | int32 Push...      | uint32 0      | b data
// The account is the logged-in one (GameData.currentAcc): the server knows the player by it.
// Payloads (request / answer):
//     Connect             -                         / 4 current line, 4 number of lines
//     Flag                -                         / -
//     SendActivationCode  s account                 / -
//     Activate            s account, s code         / -
//     SendCaptcha         s account                 / -
//     ChangePassword      s account, s MD5 of the new password (hex), s code / -
//     GameLogic           i GL_DAT_TYPE, b data     / b reply data
//     GetSystemMail       -                         / i count, then count times b mail (= b title, b content, b gift)
//
// Settings: GAME_SERVER_HOST (default 127.0.0.1) and GAME_LOGIC_PORT (default 9102), read into Host and
// Port, which tests may set in-process before the first connection.
//
// Callbacks run on the main thread, from Update. While a request has had no answer, Update waits for it
// in real time, at most AnswerWaitSeconds; a request that gets none (no server, time-out, lost
// connection) ends with reply(null), or with status NoAnswer where the callback takes a status.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using net;
using UnityEngine;

public class RemoteCommunicationMar : MonoBehaviour
{
    public static string Host = Environment.GetEnvironmentVariable("GAME_SERVER_HOST") ?? "127.0.0.1";

    public static int Port = int.Parse(Environment.GetEnvironmentVariable("GAME_LOGIC_PORT") ?? "9102");

    // Real seconds that Update waits for an answer, and that a connection attempt may take.
    public static float AnswerWaitSeconds = 3f;

    // The status a callback gets when no answer came.
    public const uint NoAnswer = 1;

    private static RemoteCommunicationMar m_Instance;

    private readonly Dictionary<int, Action<uint, byte[]>> m_Answers = new Dictionary<int, Action<uint, byte[]>>();

    private readonly Dictionary<int, DateTime> m_Deadlines = new Dictionary<int, DateTime>();

    private int m_Seq;

    private TcpClient m_Client;

    private NetworkStream m_Stream;

    private uint m_CurrLineNum;

    private uint m_MaxLineNum;

    private Action<List<byte[]>> m_RecvSystemMail;

    private Action<byte[]> m_RecvChatModReq;

    private Action<byte[]> m_RecvNormalChatMsg;

    private Action<byte[]> m_RecvFriendReqMail;

    // The pushes not yet handed to their function.
    private readonly List<KeyValuePair<LogicCommand, byte[]>> m_Waiting = new List<KeyValuePair<LogicCommand, byte[]>>();

    public static RemoteCommunicationMar Instance
    {
        get
        {
            if (m_Instance == null)
            {
                GameObject obj = new GameObject("RemoteCommunicationMar");
                DontDestroyOnLoad(obj);
                m_Instance = obj.AddComponent<RemoteCommunicationMar>();
            }
            return m_Instance;
        }
    }

    // The account the server is told the player is.
    private static string CurrentAcc
    {
        get { return GameData.currentAcc; }
    }

    void Update()
    {
        Receive();
    }

    void OnDestroy()
    {
        if (m_Client != null)
        {
            m_Client.Close();
        }
        m_Client = null;
        m_Stream = null;
        if (m_Instance == this)
        {
            m_Instance = null;
        }
    }

    /// <summary>
    /// 连接服务器, 取得线路信息
    /// </summary>
    public void ConnectToServer()
    {
        Send(LogicCommand.Connect, new byte[0], (status, data) =>
        {
            if (status == 0)
            {
                int pos = 0;
                List<object> lines = ByteTool.SplitData(ref pos, "44", data);
                m_CurrLineNum = (uint)lines[0];
                m_MaxLineNum = (uint)lines[1];
            }
        });
    }

    public uint GetCurrLineNum()
    {
        return m_CurrLineNum;
    }

    public uint GetMaxLineNum()
    {
        return m_MaxLineNum;
    }

    /// <summary>
    /// 检查服务器是否开放
    /// </summary>
    public void SendRequestFlag(Action<uint> callback)
    {
        Send(LogicCommand.Flag, new byte[0], (status, data) => callback(status));
    }

    /// <summary>
    /// 发送激活码到邮箱
    /// </summary>
    public void SendRequestToSendACT(string acc, Action<uint> callback)
    {
        Send(LogicCommand.SendActivationCode, ByteTool.CombinData("s", acc), (status, data) => callback(status));
    }

    /// <summary>
    /// 激活帐号
    /// </summary>
    public void SendRequestActivate(string acc, string code, Action<uint> callback)
    {
        Send(LogicCommand.Activate, ByteTool.CombinData("ss", acc, code), (status, data) => callback(status));
    }

    /// <summary>
    /// 发送验证码到邮箱(找回密码)
    /// </summary>
    public void SendRequestToSendCAPTCHA(string acc, Action<uint> callback)
    {
        Send(LogicCommand.SendCaptcha, ByteTool.CombinData("s", acc), (status, data) => callback(status));
    }

    /// <summary>
    /// 用验证码修改密码 (the password goes as its MD5, as the account server keeps it)
    /// </summary>
    public void SendRequestChangePWD(string acc, string newPwd, string code, Action<uint> callback)
    {
        string md5 = Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(newPwd))).ToLowerInvariant();
        Send(LogicCommand.ChangePassword, ByteTool.CombinData("sss", acc, md5, code), (status, data) => callback(status));
    }

    /// <summary>
    /// 发送游戏逻辑消息; reply(null) when it failed or had no answer
    /// </summary>
    public void SendGameLogicMsg(byte[] data, GL_DAT_TYPE type, Action<byte[]> reply)
    {
        Send(LogicCommand.GameLogic, ByteTool.CombinData("ib", (int)type, data), (status, answer) =>
        {
            if (status != 0)
            {
                Debug.LogWarning("RemoteCommunicationMar: " + type + " request failed, status " + status);
                reply(null);
                return;
            }
            int pos = 0;
            reply((byte[])ByteTool.SplitData(ref pos, "b", answer)[0]);
        });
    }

    /// <summary>
    /// 获取并清除服务器上的系统邮件: the callback gets the status, then the mails go to SetRecvSystemMailFun's function
    /// </summary>
    public void SendMsgToGetSystemMail(Action<uint> callback)
    {
        Send(LogicCommand.GetSystemMail, new byte[0], (status, data) =>
        {
            callback(status);
            if (status != 0)
            {
                return;
            }
            int pos = 0;
            int count = (int)ByteTool.SplitData(ref pos, "i", data)[0];
            List<byte[]> mails = new List<byte[]>();
            for (int i = 0; i < count; i++)
            {
                mails.Add((byte[])ByteTool.SplitData(ref pos, "b", data)[0]);
            }
            if (count > 0 && m_RecvSystemMail != null)
            {
                m_RecvSystemMail(mails);
            }
        });
    }

    public void SetRecvSystemMailFun(Action<List<byte[]>> fun)
    {
        m_RecvSystemMail = fun;
    }

    public void SetRecvChatModReqFun(Action<byte[]> fun)
    {
        m_RecvChatModReq = fun;
        DeliverWaiting();
    }

    public void SetRecvNormalChatMsgFun(Action<byte[]> fun)
    {
        m_RecvNormalChatMsg = fun;
        DeliverWaiting();
    }

    public void SetRecvFriendReqMailFun(Action<byte[]> fun)
    {
        m_RecvFriendReqMail = fun;
        DeliverWaiting();
    }

    private void Send(LogicCommand command, byte[] payload, Action<uint, byte[]> answer)
    {
        int seq = ++m_Seq;
        m_Answers[seq] = answer;
        m_Deadlines[seq] = DateTime.UtcNow.AddSeconds(AnswerWaitSeconds);
        if (!Connect())
        {
            return;
        }
        byte[] head = ByteTool.CombinData("iis", seq, (int)command, CurrentAcc ?? string.Empty);
        byte[] body = new byte[head.Length + payload.Length];
        Buffer.BlockCopy(head, 0, body, 0, head.Length);
        Buffer.BlockCopy(payload, 0, body, head.Length, payload.Length);
        try
        {
            NetFrame.Write(m_Stream, body);
        }
        catch (IOException e)
        {
            Lost(e.Message);
        }
    }

    private bool Connect()
    {
        if (m_Stream != null)
        {
            return true;
        }
        string why;
        TcpClient client = NetFrame.Connect(Host, Port, AnswerWaitSeconds, out why);
        if (client == null)
        {
            Debug.LogWarning("RemoteCommunicationMar: cannot reach the logic server at " + Host + ":" + Port + ": " + why);
            return false;
        }
        m_Client = client;
        m_Stream = client.GetStream();
        m_Stream.ReadTimeout = (int)(AnswerWaitSeconds * 1000);
        return true;
    }

    private void Lost(string why)
    {
        Debug.LogWarning("RemoteCommunicationMar: connection to " + Host + ":" + Port + " lost: " + why);
        m_Client.Close();
        m_Client = null;
        m_Stream = null;
    }

    // Hands the answers and pushes that have come to their callbacks; waits (bounded) while answers are
    // awaited; ends the requests that cannot be answered any more with NoAnswer.
    private void Receive()
    {
        while (true)
        {
            DateTime now = DateTime.UtcNow;
            List<int> overdue = new List<int>();
            foreach (KeyValuePair<int, DateTime> deadline in m_Deadlines)
            {
                if (m_Stream == null || deadline.Value <= now)
                {
                    overdue.Add(deadline.Key);
                }
            }
            foreach (int seq in overdue)
            {
                Answer(seq, NoAnswer, null);
            }
            if (m_Stream == null)
            {
                return;
            }
            if (m_Client.Available == 0)
            {
                if (m_Deadlines.Count == 0)
                {
                    return;
                }
                DateTime until = DateTime.MaxValue;
                foreach (DateTime deadline in m_Deadlines.Values)
                {
                    if (deadline < until)
                    {
                        until = deadline;
                    }
                }
                int micros = (int)Math.Max(0, (until - now).TotalMilliseconds * 1000);
                if (!m_Client.Client.Poll(micros, SelectMode.SelectRead))
                {
                    continue;
                }
            }
            byte[] body;
            try
            {
                body = NetFrame.Read(m_Stream);
            }
            catch (IOException e)
            {
                Lost(e.Message);
                continue;
            }
            if (body == null)
            {
                Lost("the server closed it");
                continue;
            }
            Dispatch(body);
        }
    }

    private void Dispatch(byte[] body)
    {
        int pos = 0;
        List<object> head = ByteTool.SplitData(ref pos, "ii4", body);
        int seq = (int)head[0];
        LogicCommand command = (LogicCommand)(int)head[1];
        uint status = (uint)head[2];
        byte[] payload = new byte[body.Length - pos];
        Buffer.BlockCopy(body, pos, payload, 0, payload.Length);
        if (seq != 0)
        {
            Answer(seq, status, payload);
            return;
        }
        pos = 0;
        m_Waiting.Add(new KeyValuePair<LogicCommand, byte[]>(command, (byte[])ByteTool.SplitData(ref pos, "b", payload)[0]));
        DeliverWaiting();
    }

    // Hands each waiting push to its function; a push whose function is not set yet (one that waited on the
    // server for this login) waits for it.
    private void DeliverWaiting()
    {
        for (int i = 0; i < m_Waiting.Count; i++)
        {
            Action<byte[]> fun = null;
            switch (m_Waiting[i].Key)
            {
                case LogicCommand.PushChatModReq:
                    fun = m_RecvChatModReq;
                    break;
                case LogicCommand.PushNormalChat:
                    fun = m_RecvNormalChatMsg;
                    break;
                case LogicCommand.PushFriendReqMail:
                    fun = m_RecvFriendReqMail;
                    break;
            }
            if (fun != null)
            {
                byte[] data = m_Waiting[i].Value;
                m_Waiting.RemoveAt(i--);
                fun(data);
            }
        }
    }

    private void Answer(int seq, uint status, byte[] payload)
    {
        Action<uint, byte[]> answer;
        if (!m_Answers.TryGetValue(seq, out answer))
        {
            return;
        }
        m_Answers.Remove(seq);
        m_Deadlines.Remove(seq);
        answer(status, payload);
    }
}
