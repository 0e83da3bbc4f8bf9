// Stand-in of the game's servers as a console program (see ServerHost). Settings, each also an argument:
//     GAME_SERVER_BIND             --bind ADDRESS         address to listen on (default 127.0.0.1)
//     GAME_ACCOUNT_PORT            --account-port N       account server (default 9101)
//     GAME_LOGIC_PORT              --logic-port N         logic/socket server (default 9102)
//     GAME_HTTP_PORT               --http-port N          HTTP time service (default 9180)
//     GAME_SERVER_UPLOAD_COOLDOWN  --upload-cooldown N    least seconds between cloud-save uploads (default 0)
//     GAME_SERVER_CLOCK            --clock DATE           the time service's clock at the start, UTC (default: now)
// A port of 0 takes any free one. It prints where it listens, then runs until its standard input ends.
// A line "mail ACCOUNT TITLE CONTENT [GIFT]" on its input puts a system mail in the account's box.
using System;
using System.Globalization;
using System.Net;

namespace GameServer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string bind = Setting(args, "--bind", "GAME_SERVER_BIND", "127.0.0.1");
            int accountPort = int.Parse(Setting(args, "--account-port", "GAME_ACCOUNT_PORT", "9101"));
            int logicPort = int.Parse(Setting(args, "--logic-port", "GAME_LOGIC_PORT", "9102"));
            int httpPort = int.Parse(Setting(args, "--http-port", "GAME_HTTP_PORT", "9180"));
            int cooldown = int.Parse(Setting(args, "--upload-cooldown", "GAME_SERVER_UPLOAD_COOLDOWN", "0"));
            ServerHost host = ServerHost.Start(IPAddress.Parse(bind), accountPort, logicPort, httpPort, Console.Out);
            host.UploadCooldownSeconds = cooldown;
            string clock = Setting(args, "--clock", "GAME_SERVER_CLOCK", string.Empty);
            if (clock != string.Empty)
            {
                host.ClockOffset = DateTime.Parse(clock, CultureInfo.InvariantCulture,
                    DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal) - DateTime.UtcNow;
            }
            Console.WriteLine("account server on " + bind + ":" + host.AccountPort);
            Console.WriteLine("logic server on " + bind + ":" + host.LogicPort);
            Console.WriteLine("time service on http://" + bind + ":" + host.HttpPort);
            Console.WriteLine("for the game: GAME_SERVER_HOST=" + bind + " GAME_ACCOUNT_PORT=" + host.AccountPort
                + " GAME_LOGIC_PORT=" + host.LogicPort + " GAME_HTTP_HOST=" + bind + ":" + host.HttpPort);
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                if (words.Length >= 4 && words[0] == "mail" && host.HasAccount(words[1]))
                {
                    host.PostSystemMail(words[1], words[2], words[3], words.Length > 4 ? words[4] : string.Empty);
                    Console.WriteLine("system mail to " + words[1]);
                }
            }
            host.Stop();
            return 0;
        }

        // The argument's value if given, else the environment variable, else the default.
        private static string Setting(string[] args, string option, string variable, string fallback)
        {
            int i = Array.IndexOf(args, option);
            if (i >= 0 && i + 1 < args.Length)
            {
                return args[i + 1];
            }
            return Environment.GetEnvironmentVariable(variable) ?? fallback;
        }
    }
}
