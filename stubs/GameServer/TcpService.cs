// Part of the stand-in of the game's servers (see ServerHost): a TCP listener that serves each connection
// on a thread of its own until the other side closes it, a socket error ends it, or the service stops.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using ProtoBuf;

namespace GameServer
{
    public abstract class TcpService
    {
        private readonly List<TcpClient> m_Clients = new List<TcpClient>();

        private TcpListener m_Listener;

        private volatile bool m_Stopping;

        protected TcpService(ServerState state)
        {
            State = state;
        }

        protected ServerState State { get; private set; }

        public int Port { get; private set; }

        // Listens on the address and port (0 = any free port), then accepts connections on a thread.
        public void Start(IPAddress address, int port)
        {
            m_Listener = new TcpListener(address, port);
            m_Listener.Start();
            Port = ((IPEndPoint)m_Listener.LocalEndpoint).Port;
            Thread accept = new Thread(Accept);
            accept.IsBackground = true;
            accept.Name = GetType().Name;
            accept.Start();
        }

        public void Stop()
        {
            lock (m_Clients)
            {
                m_Stopping = true;
                foreach (TcpClient client in m_Clients)
                {
                    client.Close();
                }
                m_Clients.Clear();
            }
            m_Listener.Stop();
        }

        // Serves one connection; returns when it is over.
        protected abstract void Serve(NetworkStream stream);

        private void Accept()
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = m_Listener.AcceptTcpClient();
                }
                catch (SocketException) when (m_Stopping)
                {
                    return;
                }
                catch (ObjectDisposedException) when (m_Stopping)
                {
                    return;
                }
                catch (InvalidOperationException) when (m_Stopping)
                {
                    return;
                }
                lock (m_Clients)
                {
                    if (m_Stopping)
                    {
                        client.Close();
                        return;
                    }
                    m_Clients.Add(client);
                }
                client.NoDelay = true;
                Thread serve = new Thread(() => Run(client));
                serve.IsBackground = true;
                serve.Name = GetType().Name + " connection";
                serve.Start();
            }
        }

        private void Run(TcpClient client)
        {
            try
            {
                Serve(client.GetStream());
            }
            catch (Exception e) when (e is IOException || e is SocketException || e is ObjectDisposedException
                || e is InvalidDataException || e is ArgumentException || e is ProtoException)
            {
                if (!m_Stopping)
                {
                    Log(GetType().Name + ": connection ended: " + e.Message);
                }
            }
            finally
            {
                lock (m_Clients)
                {
                    m_Clients.Remove(client);
                }
                client.Close();
            }
        }

        protected void Log(string line)
        {
            lock (State)
            {
                State.Log.WriteLine(line);
            }
        }
    }
}
