// Part of the stand-in of the game's servers (see ServerHost): the state the three servers share, in
// memory. Callers lock the instance while they read or change it.
using System;
using System.Collections.Generic;
using System.IO;
using gprotocol;

namespace GameServer
{
    public sealed class ServerState
    {
        // The first player number the logic server gives.
        private const int FirstPlayerId = 10001;

        private readonly Dictionary<string, Account> m_Accounts = new Dictionary<string, Account>(StringComparer.OrdinalIgnoreCase);

        // The last code of any kind mailed to each address.
        private readonly Dictionary<string, string> m_LastCodes = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        private readonly Random m_Random = new Random();

        private int m_NextPlayerId = FirstPlayerId;

        public ServerState(TextWriter log)
        {
            Log = log;
            WelfareVersion = 1;
            WelfareConfigs.Add(Welfare(1000, new int[] { 3005, 5, 3009, 3 }));
            WelfareConfigs.Add(Welfare(1001, new int[] { 3020, 1, 3054, 5 }));
            WelfareConfigs.Add(Welfare(1002, new int[] { 3012, 3, 3017, 1 }));
        }

        public TextWriter Log { get; private set; }

        // Added to the real clock by the time service.
        public TimeSpan ClockOffset { get; set; }

        // Least seconds between two cloud-save uploads of an account; 0 = no limit.
        public int UploadCooldownSeconds { get; set; }

        // The welfare (activity gift) configuration the account server hands out.
        public int WelfareVersion { get; set; }

        public List<WelfareConfig> WelfareConfigs { get; } = new List<WelfareConfig>();

        public Account Find(string email)
        {
            Account account;
            m_Accounts.TryGetValue(email ?? string.Empty, out account);
            return account;
        }

        public Account Create(string email, string password)
        {
            Account account = new Account(email, password);
            m_Accounts.Add(email, account);
            return account;
        }

        public IEnumerable<Account> Accounts
        {
            get { return m_Accounts.Values; }
        }

        // The account with that player id (as a string), or null.
        public Account FindPlayer(string playerId)
        {
            foreach (Account account in m_Accounts.Values)
            {
                if (account.PlayerId != 0 && account.PlayerId.ToString() == playerId)
                {
                    return account;
                }
            }
            return null;
        }

        public int PlayerId(Account account)
        {
            if (account.PlayerId == 0)
            {
                account.PlayerId = m_NextPlayerId++;
            }
            return account.PlayerId;
        }

        // Makes a 4-digit code and "mails" it: one line on the log.
        public string MailCode(string email, string kind)
        {
            string code = m_Random.Next(1000, 10000).ToString();
            m_LastCodes[email] = code;
            Log.WriteLine("mail to " + email + ": " + kind + " code " + code);
            return code;
        }

        public string LastCode(string email)
        {
            string code;
            m_LastCodes.TryGetValue(email, out code);
            return code;
        }

        private static WelfareConfig Welfare(int id, int[] itemsAndAmounts)
        {
            WelfareConfig config = new WelfareConfig();
            config.id = id;
            for (int i = 0; i < itemsAndAmounts.Length; i += 2)
            {
                WelfareItem item = new WelfareItem();
                item.id = itemsAndAmounts[i];
                item.amount = itemsAndAmounts[i + 1];
                config.items.Add(item);
            }
            return config;
        }
    }
}
