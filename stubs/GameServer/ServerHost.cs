// Stand-in of the game's servers, in one process with their state in memory: the account server that
// NetworkManager talks to (AccountServer), the logic/socket server behind RemoteCommunicationMar
// (LogicServer) and the HTTP time service that WWW asks (TimeServer). Program starts it as a console
// program; tests start it in-process with StartLocal, read the codes it mails, and stop it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using gprotocol;
using UnityEngine;

namespace GameServer
{
    public sealed class ServerHost : IDisposable
    {
        private readonly ServerState m_State;

        private readonly AccountServer m_AccountServer;

        private readonly LogicServer m_LogicServer;

        private readonly TimeServer m_TimeServer;

        private ServerHost(TextWriter log)
        {
            m_State = new ServerState(log);
            m_AccountServer = new AccountServer(m_State);
            m_LogicServer = new LogicServer(m_State);
            m_TimeServer = new TimeServer(m_State);
        }

        public int AccountPort
        {
            get { return m_AccountServer.Port; }
        }

        public int LogicPort
        {
            get { return m_LogicServer.Port; }
        }

        public int HttpPort
        {
            get { return m_TimeServer.Port; }
        }

        // Starts the three servers on the address and ports (0 = any free port); the mails go to the log.
        public static ServerHost Start(IPAddress address, int accountPort, int logicPort, int httpPort, TextWriter log)
        {
            ServerHost host = new ServerHost(log);
            host.m_AccountServer.Start(address, accountPort);
            host.m_LogicServer.Start(address, logicPort);
            host.m_TimeServer.Start(address, httpPort);
            return host;
        }

        // Starts the servers on free loopback ports and points the game's clients at them (NetworkManager,
        // RemoteCommunicationMar, WWW). The mails go to the console.
        public static ServerHost StartLocal()
        {
            ServerHost host = Start(IPAddress.Loopback, 0, 0, 0, Console.Out);
            NetworkManager.Host = IPAddress.Loopback.ToString();
            NetworkManager.Port = host.AccountPort;
            RemoteCommunicationMar.Host = IPAddress.Loopback.ToString();
            RemoteCommunicationMar.Port = host.LogicPort;
            WWW.RedirectHost = IPAddress.Loopback + ":" + host.HttpPort;
            return host;
        }

        // The last code (verification, activation or CAPTCHA) mailed to the address, or null.
        public string LastCode(string email)
        {
            lock (m_State)
            {
                return m_State.LastCode(email);
            }
        }

        public bool HasAccount(string email)
        {
            lock (m_State)
            {
                return m_State.Find(email) != null;
            }
        }

        // The save cache files stored for the account (names and contents), or null for no such account.
        public List<CacheInfo> Caches(string email)
        {
            lock (m_State)
            {
                Account account = m_State.Find(email);
                return account == null ? null : new List<CacheInfo>(account.Caches);
            }
        }

        public bool HasCloudSave(string email)
        {
            lock (m_State)
            {
                Account account = m_State.Find(email);
                return account != null && account.CloudSave != null;
            }
        }

        // Puts a system mail in the account's box; the game fetches it with SendMsgToGetSystemMail.
        public void PostSystemMail(string email, string title, string content, string gift)
        {
            lock (m_State)
            {
                m_State.Find(email).SystemMail.Add(ByteTool.CombinData("sss", title, content, gift));
            }
        }

        // The account's player id (user id) on the logic server.
        public string PlayerId(string email)
        {
            lock (m_State)
            {
                return m_State.PlayerId(m_State.Find(email)).ToString();
            }
        }

        // What the logic server does for a friend request, an accepted request and a chat message that the
        // account's own client would send (a test's second player).
        public uint RequestFriend(string email, string id)
        {
            lock (m_State)
            {
                return m_LogicServer.RequestFriend(m_State.Find(email), id);
            }
        }

        public uint AcceptFriend(string email, string id)
        {
            lock (m_State)
            {
                return m_LogicServer.AcceptFriend(m_State.Find(email), id);
            }
        }

        // A DT_ASSISTINPKM request of the account, as NetVerUtil packs it; the reply data.
        public byte[] Assist(string email, byte[] data)
        {
            lock (m_State)
            {
                return m_LogicServer.Assist(m_State.Find(email), data);
            }
        }

        public uint Chat(string email, string id, string content)
        {
            lock (m_State)
            {
                return m_LogicServer.Chat(m_State.Find(email), id, content);
            }
        }

        // Added to the real clock by the time service (e.g. a day on, to see daily resets).
        public TimeSpan ClockOffset
        {
            get
            {
                lock (m_State)
                {
                    return m_State.ClockOffset;
                }
            }
            set
            {
                lock (m_State)
                {
                    m_State.ClockOffset = value;
                }
            }
        }

        // Least seconds between two cloud-save uploads of an account (setting GAME_SERVER_UPLOAD_COOLDOWN); 0 = none.
        public int UploadCooldownSeconds
        {
            get
            {
                lock (m_State)
                {
                    return m_State.UploadCooldownSeconds;
                }
            }
            set
            {
                lock (m_State)
                {
                    m_State.UploadCooldownSeconds = value;
                }
            }
        }

        public void Stop()
        {
            m_AccountServer.Stop();
            m_LogicServer.Stop();
            m_TimeServer.Stop();
        }

        public void Dispose()
        {
            Stop();
        }
    }
}
