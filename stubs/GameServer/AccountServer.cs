// Part of the stand-in of the game's servers (see ServerHost): the account server that NetworkManager
// talks to. Frames as at the top of NetworkManager: int32 length | int32 message id | protobuf-net bytes;
// each request (odd id) is answered with the next id. Accounts are an e-mail (any name of 4 to 30 UTF-8
// bytes) and the MD5 of the password as the client sends it. Result codes:
//     GetVerCodeRes          0 code mailed, 1 address refused
//     LoginRes               0 logged in (this connection is now the account's), 1 account name refused,
//                            2 wrong password, 3 no such account; isHadCache = the account has stored caches
//     RegisterNoVerCodeRes   0 made, 1 password refused (empty), 2 account exists, 3 account name refused
//     ModifyPwdNoVerCodeRes  0 changed, 1 no such account, 2 wrong old password
//     GetCacheRes            0 with the account's caches, 1 no such account
//     UploadCacheRes         0 stored (they replace the account's caches), 1 no such account
//     CheckCacheRes.isUse    the caches sent are stored under another account than the one logged in
//     CheckServerCacheRes.isSame  the caches sent are the account's stored ones (index.unity3d left out)
//     GetWelfareConfigRes    0 with the configuration
// Jump (1021) is answered with Jump (1022). Other ids are logged and not answered.
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text;
using gprotocol;
using net;
using ProtoBuf;

namespace GameServer
{
    public sealed class AccountServer : TcpService
    {
        private const string IndexFile = "index.unity3d";

        public AccountServer(ServerState state) : base(state)
        {
        }

        protected override void Serve(NetworkStream stream)
        {
            string loggedIn = null;
            byte[] frame;
            while ((frame = NetFrame.Read(stream)) != null)
            {
                int id = BinaryPrimitives.ReadInt32LittleEndian(frame);
                MemoryStream body = new MemoryStream(frame, 4, frame.Length - 4);
                object answer;
                lock (State)
                {
                    answer = Handle(id, body, ref loggedIn);
                }
                if (answer == null)
                {
                    Log("AccountServer: message id " + id + " is not served");
                    continue;
                }
                MemoryStream reply = new MemoryStream();
                byte[] replyId = new byte[4];
                BinaryPrimitives.WriteInt32LittleEndian(replyId, id + 1);
                reply.Write(replyId, 0, 4);
                Serializer.NonGeneric.Serialize(reply, answer);
                NetFrame.Write(stream, reply.ToArray());
            }
        }

        private object Handle(int id, MemoryStream body, ref string loggedIn)
        {
            switch (id)
            {
                case (int)ProtoCode.C2A_GetVerCode_REQ:
                    return GetVerCode(Serializer.Deserialize<GetVerCodeReq>(body));
                case (int)ProtoCode.C2A_Login_REQ:
                    return Login(Serializer.Deserialize<LoginReq>(body), ref loggedIn);
                case (int)ProtoCode.C2A_RegisterNoVerCode_REQ:
                    return Register(Serializer.Deserialize<RegisterNoVerCodeReq>(body));
                case (int)ProtoCode.C2A_ModifyPwdNoVerCode_REQ:
                    return ModifyPassword(Serializer.Deserialize<ModifyPwdNoVerCodeReq>(body));
                case (int)ProtoCode.C2A_CheckCache_REQ:
                    return CheckCache(Serializer.Deserialize<CheckCacheReq>(body), loggedIn);
                case (int)ProtoCode.C2A_GetCache_REQ:
                    return GetCache(Serializer.Deserialize<GetCacheReq>(body));
                case (int)ProtoCode.C2A_UploadCache_REQ:
                    return UploadCache(Serializer.Deserialize<UploadCacheReq>(body));
                case (int)ProtoCode.C2A_CheckServerCache_REQ:
                    return CheckServerCache(Serializer.Deserialize<CheckServerCacheReq>(body));
                case (int)ProtoCode.C2A_GetWelfareConfig_REQ:
                    return GetWelfareConfig();
                case (int)ProtoCode.C2A_Jump_REQ:
                    return new Jump();
                default:
                    return null;
            }
        }

        // The client's own rule for account names: 4 to 30 bytes of UTF-8.
        private static bool NameAllowed(string email)
        {
            int bytes = Encoding.UTF8.GetByteCount(email ?? string.Empty);
            return bytes >= 4 && bytes <= 30;
        }

        private static bool SamePassword(Account account, string password)
        {
            return string.Equals(account.Password, password, StringComparison.OrdinalIgnoreCase);
        }

        private GetVerCodeRes GetVerCode(GetVerCodeReq req)
        {
            GetVerCodeRes res = new GetVerCodeRes();
            if (!NameAllowed(req.email))
            {
                res.ret = 1;
                return res;
            }
            State.MailCode(req.email, "verification");
            return res;
        }

        private LoginRes Login(LoginReq req, ref string loggedIn)
        {
            LoginRes res = new LoginRes();
            Account account = State.Find(req.email);
            if (!NameAllowed(req.email))
            {
                res.ret = 1;
            }
            else if (account == null)
            {
                res.ret = 3;
            }
            else if (!SamePassword(account, req.passWord))
            {
                res.ret = 2;
            }
            else
            {
                loggedIn = account.Email;
                res.isHadCache = account.Caches.Count > 0;
            }
            return res;
        }

        private RegisterNoVerCodeRes Register(RegisterNoVerCodeReq req)
        {
            RegisterNoVerCodeRes res = new RegisterNoVerCodeRes();
            if (!NameAllowed(req.email))
            {
                res.ret = 3;
            }
            else if (string.IsNullOrEmpty(req.passWord))
            {
                res.ret = 1;
            }
            else if (State.Find(req.email) != null)
            {
                res.ret = 2;
            }
            else
            {
                State.Create(req.email, req.passWord);
                Log("AccountServer: account " + req.email + " made");
            }
            return res;
        }

        private ModifyPwdNoVerCodeRes ModifyPassword(ModifyPwdNoVerCodeReq req)
        {
            ModifyPwdNoVerCodeRes res = new ModifyPwdNoVerCodeRes();
            Account account = State.Find(req.email);
            if (account == null)
            {
                res.ret = 1;
            }
            else if (!SamePassword(account, req.oldPassWord))
            {
                res.ret = 2;
            }
            else
            {
                account.Password = req.newPassWord;
            }
            return res;
        }

        private CheckCacheRes CheckCache(CheckCacheReq req, string loggedIn)
        {
            CheckCacheRes res = new CheckCacheRes();
            foreach (Account other in State.Accounts)
            {
                if (!string.Equals(other.Email, loggedIn, StringComparison.OrdinalIgnoreCase))
                {
                    foreach (CacheInfo sent in req.cacheInfos)
                    {
                        if (sent.name != IndexFile && Contains(other.Caches, sent))
                        {
                            res.isUse = true;
                        }
                    }
                }
            }
            return res;
        }

        private GetCacheRes GetCache(GetCacheReq req)
        {
            GetCacheRes res = new GetCacheRes();
            Account account = State.Find(req.email);
            if (account == null)
            {
                res.ret = 1;
                return res;
            }
            foreach (CacheInfo stored in account.Caches)
            {
                res.cacheInfos.Add(Copy(stored));
            }
            return res;
        }

        private UploadCacheRes UploadCache(UploadCacheReq req)
        {
            UploadCacheRes res = new UploadCacheRes();
            Account account = State.Find(req.email);
            if (account == null)
            {
                res.ret = 1;
                return res;
            }
            account.Caches.Clear();
            foreach (CacheInfo sent in req.cacheInfos)
            {
                account.Caches.Add(Copy(sent));
            }
            Log("AccountServer: " + account.Caches.Count + " cache files stored for " + account.Email);
            return res;
        }

        private CheckServerCacheRes CheckServerCache(CheckServerCacheReq req)
        {
            CheckServerCacheRes res = new CheckServerCacheRes();
            Account account = State.Find(req.email);
            List<CacheInfo> stored = new List<CacheInfo>();
            if (account != null)
            {
                stored = account.Caches.FindAll(c => c.name != IndexFile);
            }
            List<CacheInfo> sent = req.cacheInfos.FindAll(c => c.name != IndexFile);
            res.isSame = sent.Count == stored.Count && sent.TrueForAll(c => Contains(stored, c));
            return res;
        }

        private GetWelfareConfigRes GetWelfareConfig()
        {
            GetWelfareConfigRes res = new GetWelfareConfigRes();
            res.version = State.WelfareVersion;
            res.configs.AddRange(State.WelfareConfigs);
            return res;
        }

        // A check sends each save file's name with the MD5 of its bytes; the server keeps the files as hex.
        private static bool Contains(List<CacheInfo> list, CacheInfo info)
        {
            return list.Exists(c => c.name == info.name && FileUtils.GetMD5HashString(Convert.FromHexString(c.content)) == info.content);
        }

        private static CacheInfo Copy(CacheInfo info)
        {
            CacheInfo copy = new CacheInfo();
            copy.name = info.name;
            copy.content = info.content;
            return copy;
        }
    }
}
