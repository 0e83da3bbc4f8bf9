// Part of the stand-in of the game's servers (see ServerHost): what the servers keep about one account.
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using gprotocol;
using net;

namespace GameServer
{
    public sealed class Account
    {
        public Account(string email, string password)
        {
            Email = email;
            Password = password;
        }

        public string Email { get; private set; }

        // The MD5 (hex) of the password, as the client sends it.
        public string Password { get; set; }

        // The local save files the account server keeps for the account (UploadCacheReq).
        public List<CacheInfo> Caches { get; } = new List<CacheInfo>();

        // The player's number on the logic server; 0 until the logic server first needs it.
        public int PlayerId { get; set; }

        // The one cloud save (DT_ULSAVE), as the client packed it (LZMA of the save's JSON); null when none.
        public byte[] CloudSave { get; set; }

        public DateTime LastUpload { get; set; }

        public int HeadIcon { get; set; }

        public string PlayerName { get; set; } = string.Empty;

        // The last activation and CAPTCHA codes mailed for the account; null once used.
        public string ActivationCode { get; set; }

        public string CaptchaCode { get; set; }

        // System mails not yet fetched, each packed as the client reads it (b title, b content, b gift).
        public List<byte[]> SystemMail { get; } = new List<byte[]>();

        // The logic server connection the account last sent a request on (pushes go there); null when none.
        public NetworkStream Connection { get; set; }

        // Pushes (command, data) waiting for the account's next request.
        public List<KeyValuePair<LogicCommand, byte[]>> PendingPushes { get; } = new List<KeyValuePair<LogicCommand, byte[]>>();

        public List<Account> Friends { get; } = new List<Account>();

        // The player ids that asked this account to be their friend and have had no answer.
        public List<string> FriendRequests { get; } = new List<string>();

        // The assist pokemon the player uploaded (DT_ASSISTINPKM 0): user id, pokemon id, level, exp, intimacy
        // exp, temper, skills, abilities, EVs, IVs (as the client sent them); null when none.
        public object[] AssistPokemon { get; set; }

        // Chat that came while the account was not connected: receiver id, sender id, content.
        public List<string[]> OfflineChat { get; } = new List<string[]>();
    }
}
