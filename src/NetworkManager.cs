// The account server's client: log in, register, passwords, save caches, welfare config, heartbeat.
//
// Wire format (TCP, net.NetFrame): every message is one frame
//     int32 length of the rest (little-endian) | int32 protocol id (little-endian) | protobuf-net bytes
// The ids are those of ProtoCode (= ENUM_CMD, ProtoIndexs): a request has an odd id and its answer the
// next one (LoginReq 1005 -> LoginRes 1006, Jump 1021 -> 1022).
//
// Settings: GAME_SERVER_HOST (default 127.0.0.1) and GAME_ACCOUNT_PORT (default 9101), read into Host
// and Port, which tests may set in-process before the first connection.
//
// Everything runs on the main thread: Update reads the answers that have come and hands each to every
// callback registered for its id. While a request sent has had no answer, Update waits for it in real
// time, at most AnswerWaitSeconds, so that a frame or two after the request the answer is handled even
// though the engine's clock does not wait. A request that gets no answer is dropped and no callback runs.
using System;
using System.Buffers.Binary;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using net;
using ProtoBuf;
using UnityEngine;

public class NetworkManager : MonoBehaviour
{
    /// <summary>
    /// Read once at class initialization. Changing the environment later has no effect, but
    /// assigning these fields before the first Connect does.
    /// </summary>
    public static string Host = Environment.GetEnvironmentVariable("GAME_SERVER_HOST") ?? "127.0.0.1";

    public static int Port = int.Parse(Environment.GetEnvironmentVariable("GAME_ACCOUNT_PORT") ?? "9101");

    // Real seconds that Update waits for an answer, and that a connection attempt may take.
    public static float AnswerWaitSeconds = 3f;

    // Seconds of the game's clock between two heartbeats.
    private const float JumpSeconds = 10f;

    private const int JumpId = (int)ProtoCode.C2A_Jump_REQ;

    public static NetworkManager Instance { get; set; }

    /// <summary>
    /// The key holds the caller's delegate so unRegisterCallback can find it. The value wraps that
    /// delegate with deserialization to T.
    /// </summary>
    private readonly Dictionary<int, List<KeyValuePair<Delegate, Action<byte[]>>>> m_Callbacks = new Dictionary<int, List<KeyValuePair<Delegate, Action<byte[]>>>>();

    // The ids of the answers still awaited, with the real time after which they are given up.
    private readonly List<KeyValuePair<int, DateTime>> m_Awaited = new List<KeyValuePair<int, DateTime>>();

    private TcpClient m_Client;

    private NetworkStream m_Stream;

    private Coroutine m_Jump;

    void Awake()
    {
        Instance = this;
    }

    void Update()
    {
        Receive();
    }

    // Instance keeps pointing here, as in Unity, so that panels destroyed after this object can still unregister.
    void OnDestroy()
    {
        Close();
    }

    /// <summary>
    /// 注册回调: every message with this id is read as T and given to the callback
    /// </summary>
    public void registerCallback<T>(int id, Action<T> callback)
    {
        List<KeyValuePair<Delegate, Action<byte[]>>> list;
        if (!m_Callbacks.TryGetValue(id, out list))
        {
            list = new List<KeyValuePair<Delegate, Action<byte[]>>>();
            m_Callbacks[id] = list;
        }
        // A callback registered twice is called twice per message and needs two unRegisterCallback
        // calls.
        list.Add(new KeyValuePair<Delegate, Action<byte[]>>(callback, body =>
        {
            callback(Serializer.Deserialize<T>(new MemoryStream(body)));
        }));
    }

    public void unRegisterCallback<T>(int id, Action<T> callback)
    {
        List<KeyValuePair<Delegate, Action<byte[]>>> list;
        if (m_Callbacks.TryGetValue(id, out list))
        {
            // Delegates compare equal by method and target, so a lambda written at the unregister
            // call never matches a registered one.
            int i = list.FindIndex(c => c.Key.Equals(callback));
            if (i >= 0)
            {
                list.RemoveAt(i);
            }
        }
    }

    /// <summary>
    /// 发送消息 (connects first if need be; without a server the message is dropped and logged)
    /// </summary>
    public void SendMessage(NetBundle bundle)
    {
        if (!Connect())
        {
            Debug.LogWarning("NetworkManager: message " + bundle.protocolId + " not sent, no connection");
            return;
        }
        MemoryStream body = new MemoryStream();
        byte[] id = new byte[4];
        BinaryPrimitives.WriteInt32LittleEndian(id, bundle.protocolId);
        body.Write(id, 0, 4);
        // The id goes before the protobuf bytes. NetFrame.Write adds the length prefix.
        Serializer.NonGeneric.Serialize(body, bundle.protocol);
        try
        {
            NetFrame.Write(m_Stream, body.ToArray());
        }
        catch (IOException e)
        {
            Debug.LogWarning("NetworkManager: connection to " + Host + ":" + Port + " lost: " + e.Message);
            Close();
            return;
        }
        // The answer id is taken as the request id plus one, so 1005 awaits 1006. Heartbeats are
        // awaited too.
        m_Awaited.Add(new KeyValuePair<int, DateTime>(bundle.protocolId + 1, DateTime.UtcNow.AddSeconds(AnswerWaitSeconds)));
    }

    /// <summary>
    /// 心跳: a Jump message every few seconds while connected
    /// </summary>
    public void StartJumpCoroutine()
    {
        if (m_Jump == null)
        {
            m_Jump = StartCoroutine(Jump());
        }
    }

    /// <summary>
    /// 连接帐号服务器
    /// </summary>
    public void SendConnect()
    {
        Connect();
    }

    private IEnumerator Jump()
    {
        while (true)
        {
            // WaitForSeconds counts scaled game time, and skipping while disconnected means the
            // heartbeat never opens a connection itself.
            yield return new WaitForSeconds(JumpSeconds);
            if (m_Stream != null)
            {
                NetBundle bundle = new NetBundle();
                bundle.protocol = new gprotocol.Jump();
                bundle.protocolId = JumpId;
                SendMessage(bundle);
            }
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
            Debug.LogWarning("NetworkManager: cannot reach the account server at " + Host + ":" + Port + ": " + why);
            return false;
        }
        m_Client = client;
        m_Stream = client.GetStream();
        // Bounds the read of a frame that arrives only in part. The timeout surfaces as an
        // IOException and closes the connection.
        m_Stream.ReadTimeout = (int)(AnswerWaitSeconds * 1000);
        return true;
    }

    private void Close()
    {
        if (m_Client != null)
        {
            m_Client.Close();
        }
        m_Client = null;
        m_Stream = null;
        // Cleared so Receive does not wait for answers that can no longer come.
        m_Awaited.Clear();
    }

    // Hands every message that has come to its callbacks; waits (bounded) while answers are awaited.
    private void Receive()
    {
        while (m_Stream != null)
        {
            DateTime now = DateTime.UtcNow;
            // FindAll returns a copy, so removing inside the loop is allowed. Expiring first lets
            // the loop end once the last deadline has passed.
            foreach (KeyValuePair<int, DateTime> awaited in m_Awaited.FindAll(a => a.Value <= now))
            {
                m_Awaited.Remove(awaited);
                Debug.LogWarning("NetworkManager: no answer " + awaited.Key + " from the account server");
            }
            if (m_Client.Available == 0)
            {
                if (m_Awaited.Count == 0)
                {
                    // With nothing readable and nothing awaited, return at once so the frame is
                    // not held.
                    return;
                }
                DateTime until = m_Awaited[0].Value;
                foreach (KeyValuePair<int, DateTime> awaited in m_Awaited)
                {
                    if (awaited.Value < until)
                    {
                        until = awaited.Value;
                    }
                }
                // Waits until the earliest deadline, so 1.2 s left gives 1,200,000 µs, and 0 once
                // the deadline has passed.
                int micros = (int)Math.Max(0, (until - now).TotalMilliseconds * 1000);
                if (!m_Client.Client.Poll(micros, SelectMode.SelectRead))
                {
                    // After a timeout, the next pass expires the overdue entry and returns if
                    // nothing else is awaited.
                    continue;
                }
            }
            byte[] body;
            try
            {
                // Poll also reports readable when the server has closed. Read then returns null,
                // which is handled below.
                body = NetFrame.Read(m_Stream);
            }
            catch (IOException e)
            {
                Debug.LogWarning("NetworkManager: connection to " + Host + ":" + Port + " lost: " + e.Message);
                Close();
                return;
            }
            if (body == null)
            {
                Debug.LogWarning("NetworkManager: the account server closed the connection");
                Close();
                return;
            }
            // The loop runs while data is available, so every frame received so far is handled in
            // this Update.
            Dispatch(body);
        }
    }

    private void Dispatch(byte[] frame)
    {
        int id = BinaryPrimitives.ReadInt32LittleEndian(frame);
        // Only the first matching entry is removed. Messages that were never awaited are still
        // dispatched.
        int i = m_Awaited.FindIndex(a => a.Key == id);
        if (i >= 0)
        {
            m_Awaited.RemoveAt(i);
        }
        byte[] body = new byte[frame.Length - 4];
        Buffer.BlockCopy(frame, 4, body, 0, body.Length);
        List<KeyValuePair<Delegate, Action<byte[]>>> list;
        if (m_Callbacks.TryGetValue(id, out list))
        {
            // Iterates over a copy, so callbacks may register or unregister during dispatch.
            foreach (KeyValuePair<Delegate, Action<byte[]>> callback in list.ToArray())
            {
                callback.Value(body);
            }
        }
    }
}
