// Part of the stand-in of the game's servers (see ServerHost): the HTTP time service that the game's WWW
// asks (the engine stand-in sends every WWW request to the setting GAME_HTTP_HOST). It answers, in the
// forms the game parses (Countdown, Panel_ComputationTime, UITimeSpace):
//     GET /cgi-bin/gts/time5a.pr?...  ->  0=<milliseconds since 1970, UTC>         (as www.hko.gov.hk did)
//     GET /actualtime.cgi?...         ->  <timestamp time="<microseconds since 1970>" delay="0"/>  (nist.time.gov)
// Other paths get 404. The clock is the real one plus ServerState.ClockOffset.
using System;
using System.IO;
using System.Net.Sockets;
using System.Text;

namespace GameServer
{
    public sealed class TimeServer : TcpService
    {
        public TimeServer(ServerState state) : base(state)
        {
        }

        protected override void Serve(NetworkStream stream)
        {
            StreamReader reader = new StreamReader(stream, Encoding.ASCII);
            string requestLine = reader.ReadLine();
            if (requestLine == null)
            {
                return;
            }
            // The headers: nothing in them matters here.
            while (!string.IsNullOrEmpty(reader.ReadLine()))
            {
            }
            string[] parts = requestLine.Split(' ');
            string path = parts.Length > 1 ? parts[1].Split('?')[0] : string.Empty;
            long micros;
            lock (State)
            {
                micros = (DateTime.UtcNow + State.ClockOffset - DateTime.UnixEpoch).Ticks / 10;
            }
            string status = "200 OK";
            string text;
            if (parts[0] == "GET" && path == "/cgi-bin/gts/time5a.pr")
            {
                text = "0=" + micros / 1000;
            }
            else if (parts[0] == "GET" && path == "/actualtime.cgi")
            {
                text = "<timestamp time=\"" + micros + "\" delay=\"0\"/>";
            }
            else
            {
                status = "404 Not Found";
                text = "no such service: " + requestLine;
            }
            byte[] body = Encoding.ASCII.GetBytes(text);
            byte[] head = Encoding.ASCII.GetBytes("HTTP/1.1 " + status + "\r\nContent-Type: text/plain\r\nContent-Length: "
                + body.Length + "\r\nConnection: close\r\n\r\n");
            stream.Write(head, 0, head.Length);
            stream.Write(body, 0, body.Length);
            stream.Flush();
        }
    }
}
