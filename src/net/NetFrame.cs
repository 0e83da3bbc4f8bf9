// The frames that both game servers and their clients (NetworkManager, RemoteCommunicationMar) exchange
// over TCP: an int32 length (little-endian) of the body, then the body. What a body holds is each
// protocol's own (see the tops of NetworkManager and RemoteCommunicationMar).
using System;
using System.Buffers.Binary;
using System.IO;
using System.Net.Sockets;

namespace net
{
    public static class NetFrame
    {
        // No body of these protocols comes near this; a larger length means the stream is not a frame stream.
        public const int MaxBody = 64 * 1024 * 1024;

        // A connection to host:port made within the seconds given, with no delay on small frames; null, with
        // the reason, when nothing answers.
        public static TcpClient Connect(string host, int port, float seconds, out string why)
        {
            TcpClient client = new TcpClient();
            try
            {
                IAsyncResult attempt = client.BeginConnect(host, port, null, null);
                if (!attempt.AsyncWaitHandle.WaitOne(TimeSpan.FromSeconds(seconds)))
                {
                    client.Close();
                    why = "no answer";
                    return null;
                }
                client.EndConnect(attempt);
            }
            catch (SocketException e)
            {
                client.Close();
                why = e.Message;
                return null;
            }
            client.NoDelay = true;
            why = null;
            return client;
        }

        public static void Write(Stream stream, byte[] body)
        {
            byte[] frame = new byte[4 + body.Length];
            BinaryPrimitives.WriteInt32LittleEndian(frame, body.Length);
            Buffer.BlockCopy(body, 0, frame, 4, body.Length);
            stream.Write(frame, 0, frame.Length);
            stream.Flush();
        }

        // The next frame's body, or null when the other side closed the connection between frames.
        public static byte[] Read(Stream stream)
        {
            byte[] head = new byte[4];
            if (!ReadFull(stream, head, true))
            {
                return null;
            }
            int length = BinaryPrimitives.ReadInt32LittleEndian(head);
            if (length < 0 || length > MaxBody)
            {
                throw new InvalidDataException("frame length " + length + " is out of range");
            }
            byte[] body = new byte[length];
            ReadFull(stream, body, false);
            return body;
        }

        private static bool ReadFull(Stream stream, byte[] buffer, bool endAllowed)
        {
            int done = 0;
            while (done < buffer.Length)
            {
                int n = stream.Read(buffer, done, buffer.Length - done);
                if (n == 0)
                {
                    if (done == 0 && endAllowed)
                    {
                        return false;
                    }
                    throw new EndOfStreamException("the connection closed inside a frame");
                }
                done += n;
            }
            return true;
        }
    }
}
