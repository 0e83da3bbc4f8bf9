// Part of the stand-in of the game's servers (see ServerHost): the logic/socket server that
// RemoteCommunicationMar talks to (its top gives the frames). It knows the player by the account each
// request carries, which must be an account of the account server. Status codes, in the answer's status
// and, for the game-logic channels, as the first number of the reply data:
//     0 done                                  2 no such account (or none given)
//     3 wrong code (activation / CAPTCHA)     4 bad request data
//     19 no cloud save                        20 upload too soon (followed by int the cooldown seconds)
//     25 not offered by this server
// (1 is the client's own: no answer.) A request tells the server which connection is the account's: its
// pushes go there (those waiting for it first), else wait for its next request.
// GL_DAT_TYPE channels:
//     DT_ULSAVE      int sub-command, as Panel_NetVerSaveOrLoad packs and parses it; one cloud save and one
//                    player number per account:
//                    0 upload   i 0, b save          -> i result (if not 0: i cooldown seconds)
//                    1 download i 1                  -> i result, s player id, (if 0) b save
//                    2 delete   i 2                  -> i result
//                    3 info     i 3, i icon, s name  -> i result, s player id, i icon, s name
//     DT_FRIENDS     i Friendenum, then (user ids are player ids; names the player's, else the e-mail):
//                    friendList     -                -> 4 0, s "false" (no friends), s own id; or
//                                                       4 0, 4 n, n times b (s id, i icon, s name), s own id
//                    offLineRquest  -                -> 4 0, i n, n times s receiver, s sender, s content (then gone)
//                    friendRequest  s id             -> 4 0, s "true"; 4 2, s "false" for an unknown id. The other
//                                                       is pushed (PushFriendReqMail) i 0, s "friendrequest",
//                                                       s his id, s my id, i my icon, s my name
//                    addfriend      s requester id   -> 4 0, s "true" (4 4, s "false" with no such request); both
//                                                       are friends and pushed i 0, i 88 (the list changed)
//                    friendchat     s id, s content  -> 4 0, s "true"; the other is pushed i 0, s "chatlogic",
//                                                       s his id, s my id, s content, i my icon, s my name, or
//                                                       gets it with offLineRquest when not connected
//                    otherFriendInfo ...             -> 4 0; other requests: answer status 25 (reply null)
//     DT_ASSISTINPKM i op, as NetVerUtil packs and parses it:
//                    0 upload  i 0, i id, i lv, i exp, i fExp, s temper, s skills, s abilities, s EVs, s IVs
//                                                    -> 4 0, s my user id
//                    1 mine    i 1                   -> 4 0, i 0, s "0" (none); or 4 0, i 1, s user id, i id, i lv,
//                                                       4 exp, 4 fExp, s temper, s skills, s abilities, s EVs, s IVs
//                    2 a friend's  i 2, i my top level -> 4 0, s the first friend's assist pokemon (as 1 gives it, joined
//                                                       by commas), or s "0" when no friend has one
//                    3 the system's  i 3, i level    -> 4 0, s the first other player's assist pokemon, or s "0"
//                    4 view    i 4, s his id       -> pushes him (PushChatModReq) i 0, 8 handle, i 0, s my id, s "" and
//                                                       answers when his client does: 4 0, s name, s id, i avatar,
//                                                       s play time, s start time, s pokemons, s beasts, s badges,
//                                                       s assist; 4 9 when he is not connected or not in the world
//                    5 his answer  i 5, s asker, s name, s id, i avatar, s ..., 8 handle  -> 4 0 (to him)
//                    6 not in the world  i 6, s asker, 8 handle                           -> 4 0 (to him)
//                    other ops -> 4 25, s "" (the client's failure callback gets 25)
//     DT_FIGHT, DT_CHANGELINE, DT_MESSAGE: answer status 25.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using net;

namespace GameServer
{
    public sealed class LogicServer : TcpService
    {
        public const uint Done = 0;

        public const uint NoSuchAccount = 2;

        public const uint WrongCode = 3;

        public const uint BadData = 4;

        public const uint NoCloudSave = 19;

        public const uint UploadTooSoon = 20;

        public const uint NotOffered = 25;

        public const uint NotInGame = 9;

        // The view-space requests waiting for the other client's answer, by handle: the asker's connection and
        // request number.
        private readonly Dictionary<ulong, KeyValuePair<NetworkStream, int>> m_Views = new Dictionary<ulong, KeyValuePair<NetworkStream, int>>();

        private ulong m_NextHandle = 1;

        // The connection and request number being handled (under the State lock).
        private NetworkStream m_Stream;

        private int m_Seq;

        // This server is line 1 of 1.
        private const uint Line = 1;

        private const uint Lines = 1;

        public LogicServer(ServerState state) : base(state)
        {
        }

        protected override void Serve(NetworkStream stream)
        {
            byte[] frame;
            while ((frame = NetFrame.Read(stream)) != null)
            {
                int pos = 0;
                List<object> head = ByteTool.SplitData(ref pos, "iis", frame);
                int seq = (int)head[0];
                LogicCommand command = (LogicCommand)(int)head[1];
                byte[] payload = new byte[frame.Length - pos];
                Buffer.BlockCopy(frame, pos, payload, 0, payload.Length);
                uint status;
                byte[] answer;
                lock (State)
                {
                    Account player = State.Find((string)head[2]);
                    if (player != null && player.Connection != stream)
                    {
                        Connected(player, stream);
                    }
                    m_Stream = stream;
                    m_Seq = seq;
                    answer = Handle(command, player, payload, out status);
                }
                if (answer != null)
                {
                    Write(stream, seq, command, status, answer);
                }
            }
            lock (State)
            {
                foreach (Account account in State.Accounts)
                {
                    if (account.Connection == stream)
                    {
                        account.Connection = null;
                    }
                }
            }
        }

        // The account's connection is now this one: the pushes waiting for it go.
        private void Connected(Account player, NetworkStream stream)
        {
            player.Connection = stream;
            List<KeyValuePair<LogicCommand, byte[]>> waiting = new List<KeyValuePair<LogicCommand, byte[]>>(player.PendingPushes);
            player.PendingPushes.Clear();
            foreach (KeyValuePair<LogicCommand, byte[]> push in waiting)
            {
                Push(player, push.Key, push.Value);
            }
        }

        // Sends a push to the account's connection, or keeps it for its next request.
        private void Push(Account to, LogicCommand command, byte[] data)
        {
            if (to.Connection != null)
            {
                try
                {
                    Write(to.Connection, 0, command, Done, ByteTool.CombinData("b", data));
                    return;
                }
                catch (IOException)
                {
                    to.Connection = null;
                }
            }
            to.PendingPushes.Add(new KeyValuePair<LogicCommand, byte[]>(command, data));
        }

        private static void Write(NetworkStream stream, int seq, LogicCommand command, uint status, byte[] answer)
        {
            byte[] top = ByteTool.CombinData("ii4", seq, (int)command, status);
            byte[] body = new byte[top.Length + answer.Length];
            Buffer.BlockCopy(top, 0, body, 0, top.Length);
            Buffer.BlockCopy(answer, 0, body, top.Length, answer.Length);
            lock (stream)
            {
                NetFrame.Write(stream, body);
            }
        }

        private byte[] Handle(LogicCommand command, Account player, byte[] payload, out uint status)
        {
            status = Done;
            int pos = 0;
            switch (command)
            {
                case LogicCommand.Connect:
                    return ByteTool.CombinData("44", Line, Lines);
                case LogicCommand.Flag:
                    return new byte[0];
                case LogicCommand.SendActivationCode:
                    status = MailCode((string)ByteTool.SplitData(ref pos, "s", payload)[0], true);
                    return new byte[0];
                case LogicCommand.SendCaptcha:
                    status = MailCode((string)ByteTool.SplitData(ref pos, "s", payload)[0], false);
                    return new byte[0];
                case LogicCommand.Activate:
                    status = Activate(ByteTool.SplitData(ref pos, "ss", payload));
                    return new byte[0];
                case LogicCommand.ChangePassword:
                    status = ChangePassword(ByteTool.SplitData(ref pos, "sss", payload));
                    return new byte[0];
                case LogicCommand.GameLogic:
                    List<object> request = ByteTool.SplitData(ref pos, "ib", payload);
                    return GameLogic((GL_DAT_TYPE)(int)request[0], player, (byte[])request[1], out status);
                case LogicCommand.GetSystemMail:
                    return TakeSystemMail(player, out status);
                default:
                    status = NotOffered;
                    return new byte[0];
            }
        }

        private uint MailCode(string email, bool activation)
        {
            Account account = State.Find(email);
            if (account == null)
            {
                return NoSuchAccount;
            }
            if (activation)
            {
                account.ActivationCode = State.MailCode(account.Email, "activation");
            }
            else
            {
                account.CaptchaCode = State.MailCode(account.Email, "CAPTCHA");
            }
            return Done;
        }

        // s account, s code: the code must be the last activation code mailed for the account.
        private uint Activate(List<object> request)
        {
            Account account = State.Find((string)request[0]);
            if (account == null)
            {
                return NoSuchAccount;
            }
            if (account.ActivationCode == null || account.ActivationCode != (string)request[1])
            {
                return WrongCode;
            }
            account.ActivationCode = null;
            Log("LogicServer: account " + account.Email + " activated");
            return Done;
        }

        // s account, s new password's MD5, s code: the code must be the last CAPTCHA mailed for the account.
        private uint ChangePassword(List<object> request)
        {
            Account account = State.Find((string)request[0]);
            if (account == null)
            {
                return NoSuchAccount;
            }
            if (account.CaptchaCode == null || account.CaptchaCode != (string)request[2])
            {
                return WrongCode;
            }
            account.CaptchaCode = null;
            account.Password = (string)request[1];
            return Done;
        }

        private byte[] TakeSystemMail(Account player, out uint status)
        {
            if (player == null)
            {
                status = NoSuchAccount;
                return new byte[0];
            }
            status = Done;
            MemoryStream data = new MemoryStream();
            data.Write(ByteTool.CombinData("i", player.SystemMail.Count));
            foreach (byte[] mail in player.SystemMail)
            {
                data.Write(ByteTool.CombinData("b", mail));
            }
            player.SystemMail.Clear();
            return data.ToArray();
        }

        private byte[] GameLogic(GL_DAT_TYPE type, Account player, byte[] data, out uint status)
        {
            status = Done;
            switch (type)
            {
                case GL_DAT_TYPE.DT_ULSAVE:
                    return ByteTool.CombinData("b", CloudSave(player, data));
                case GL_DAT_TYPE.DT_FRIENDS:
                    byte[] reply = player == null ? ByteTool.CombinData("4s", NoSuchAccount, "false") : Friends(player, data);
                    if (reply == null)
                    {
                        status = NotOffered;
                        return new byte[0];
                    }
                    return ByteTool.CombinData("b", reply);
                case GL_DAT_TYPE.DT_ASSISTINPKM:
                    byte[] assist = player == null ? ByteTool.CombinData("4s", NoSuchAccount, string.Empty) : Assist(player, data);
                    return assist == null ? null : ByteTool.CombinData("b", assist);
                default:
                    status = NotOffered;
                    return new byte[0];
            }
        }

        // A DT_FRIENDS request's reply data; null for a request not offered.
        private byte[] Friends(Account player, byte[] data)
        {
            int pos = 0;
            Friendenum op = (Friendenum)(int)ByteTool.SplitData(ref pos, "i", data)[0];
            switch (op)
            {
                case Friendenum.friendList:
                    return FriendList(player);
                case Friendenum.offLineRquest:
                    return TakeOfflineChat(player);
                case Friendenum.friendRequest:
                    return Reply(RequestFriend(player, (string)ByteTool.SplitData(ref pos, "s", data)[0]));
                case Friendenum.addfriend:
                    return Reply(AcceptFriend(player, (string)ByteTool.SplitData(ref pos, "s", data)[0]));
                case Friendenum.friendchat:
                    List<object> chat = ByteTool.SplitData(ref pos, "ss", data);
                    return Reply(Chat(player, (string)chat[0], (string)chat[1]));
                case Friendenum.otherFriendInfo:
                    return ByteTool.CombinData("4", Done);
                default:
                    return null;
            }
        }

        // A DT_ASSISTINPKM request's reply data.
        public byte[] Assist(Account player, byte[] data)
        {
            int pos = 0;
            int op = (int)ByteTool.SplitData(ref pos, "i", data)[0];
            string id = State.PlayerId(player).ToString();
            switch (op)
            {
                case 0:
                    List<object> pkm = ByteTool.SplitData(ref pos, "iiiisssss", data);
                    pkm.Insert(0, id);
                    player.AssistPokemon = pkm.ToArray();
                    Log("LogicServer: " + player.Email + " registered assist pokemon " + pkm[1]);
                    return ByteTool.CombinData("4s", Done, id);
                case 1:
                    if (player.AssistPokemon == null)
                    {
                        return ByteTool.CombinData("4is", Done, 0, "0");
                    }
                    object[] a = player.AssistPokemon;
                    return ByteTool.CombinData("4isii44sssss", Done, 1, a[0], a[1], a[2], (uint)(int)a[3], (uint)(int)a[4], a[5], a[6], a[7], a[8], a[9]);
                case 2:
                case 3:
                    foreach (Account helper in op == 2 ? player.Friends : State.Accounts)
                    {
                        if (helper != player && helper.AssistPokemon != null)
                        {
                            return ByteTool.CombinData("4s", Done, string.Join(",", helper.AssistPokemon));
                        }
                    }
                    return ByteTool.CombinData("4s", Done, "0");
                case 4:
                    Account other = State.FindPlayer((string)ByteTool.SplitData(ref pos, "s", data)[0]);
                    if (other == null)
                    {
                        return ByteTool.CombinData("4", NoSuchAccount);
                    }
                    if (other.Connection == null)
                    {
                        return ByteTool.CombinData("4", NotInGame);
                    }
                    ulong handle = m_NextHandle++;
                    m_Views[handle] = new KeyValuePair<NetworkStream, int>(m_Stream, m_Seq);
                    Push(other, LogicCommand.PushChatModReq, ByteTool.CombinData("i8iss", 0, handle, 0, id, string.Empty));
                    return null;
                case 5:
                    List<object> space = ByteTool.SplitData(ref pos, "sssissssss8", data);
                    AnswerView((ulong)space[10], ByteTool.CombinData("4ssissssss", Done, space[1], space[2], space[3], space[4], space[5], space[6], space[7], space[8], space[9]));
                    return ByteTool.CombinData("4", Done);
                case 6:
                    AnswerView((ulong)ByteTool.SplitData(ref pos, "s8", data)[1], ByteTool.CombinData("4", NotInGame));
                    return ByteTool.CombinData("4", Done);
                default:
                    return ByteTool.CombinData("4s", NotOffered, string.Empty);
            }
        }

        // Sends the asker of a view-space request its answer.
        private void AnswerView(ulong handle, byte[] reply)
        {
            KeyValuePair<NetworkStream, int> asker;
            if (!m_Views.Remove(handle, out asker))
            {
                return;
            }
            try
            {
                Write(asker.Key, asker.Value, LogicCommand.GameLogic, Done, ByteTool.CombinData("b", reply));
            }
            catch (IOException)
            {
            }
        }

        private static byte[] Reply(uint code)
        {
            return ByteTool.CombinData("4s", code, code == Done ? "true" : "false");
        }

        private byte[] FriendList(Account player)
        {
            string id = State.PlayerId(player).ToString();
            if (player.Friends.Count == 0)
            {
                return ByteTool.CombinData("4ss", Done, "false", id);
            }
            MemoryStream list = new MemoryStream();
            list.Write(ByteTool.CombinData("44", Done, (uint)player.Friends.Count));
            foreach (Account friend in player.Friends)
            {
                list.Write(ByteTool.CombinData("b", ByteTool.CombinData("sis", State.PlayerId(friend).ToString(), friend.HeadIcon, Name(friend))));
            }
            list.Write(ByteTool.CombinData("s", id));
            return list.ToArray();
        }

        private byte[] TakeOfflineChat(Account player)
        {
            MemoryStream list = new MemoryStream();
            list.Write(ByteTool.CombinData("4i", Done, player.OfflineChat.Count));
            foreach (string[] chat in player.OfflineChat)
            {
                list.Write(ByteTool.CombinData("sss", chat[0], chat[1], chat[2]));
            }
            player.OfflineChat.Clear();
            return list.ToArray();
        }

        // The player asks the one with that id to be friends.
        public uint RequestFriend(Account player, string id)
        {
            Account other = State.FindPlayer(id);
            if (other == null)
            {
                return NoSuchAccount;
            }
            string myId = State.PlayerId(player).ToString();
            if (!other.FriendRequests.Contains(myId))
            {
                other.FriendRequests.Add(myId);
            }
            Push(other, LogicCommand.PushFriendReqMail, ByteTool.CombinData("isssis", 0, "friendrequest", id, myId, player.HeadIcon, Name(player)));
            Log("LogicServer: " + player.Email + " asks " + other.Email + " to be friends");
            return Done;
        }

        // The player takes the friend request of the one with that id.
        public uint AcceptFriend(Account player, string id)
        {
            Account other = State.FindPlayer(id);
            if (other == null || !player.FriendRequests.Remove(id))
            {
                return BadData;
            }
            if (!player.Friends.Contains(other))
            {
                player.Friends.Add(other);
                other.Friends.Add(player);
            }
            Push(other, LogicCommand.PushFriendReqMail, ByteTool.CombinData("ii", 0, 88));
            Push(player, LogicCommand.PushFriendReqMail, ByteTool.CombinData("ii", 0, 88));
            Log("LogicServer: " + player.Email + " and " + other.Email + " are friends");
            return Done;
        }

        // The player's chat message to the one with that id: pushed now, or kept until he asks for it.
        public uint Chat(Account player, string id, string content)
        {
            Account other = State.FindPlayer(id);
            if (other == null)
            {
                return NoSuchAccount;
            }
            string myId = State.PlayerId(player).ToString();
            if (other.Connection == null)
            {
                other.OfflineChat.Add(new string[] { id, myId, content });
                return Done;
            }
            Push(other, LogicCommand.PushFriendReqMail, ByteTool.CombinData("issssis", 0, "chatlogic", id, myId, content, player.HeadIcon, Name(player)));
            return Done;
        }

        private static string Name(Account account)
        {
            return account.PlayerName.Length > 0 ? account.PlayerName : account.Email;
        }

        private byte[] CloudSave(Account player, byte[] data)
        {
            int pos = 0;
            int sub = (int)ByteTool.SplitData(ref pos, "i", data)[0];
            if (player == null)
            {
                return SaveFailure(sub, NoSuchAccount);
            }
            string playerId = State.PlayerId(player).ToString();
            switch (sub)
            {
                case 0:
                    byte[] save = (byte[])ByteTool.SplitData(ref pos, "b", data)[0];
                    if (save.Length == 0)
                    {
                        return SaveFailure(sub, BadData);
                    }
                    DateTime now = DateTime.UtcNow;
                    if (player.CloudSave != null && now < player.LastUpload.AddSeconds(State.UploadCooldownSeconds))
                    {
                        return SaveFailure(sub, UploadTooSoon);
                    }
                    player.CloudSave = save;
                    player.LastUpload = now;
                    Log("LogicServer: cloud save of " + player.Email + " stored (" + save.Length + " bytes)");
                    return ByteTool.CombinData("i", (int)Done);
                case 1:
                    if (player.CloudSave == null)
                    {
                        return ByteTool.CombinData("is", (int)NoCloudSave, playerId);
                    }
                    return ByteTool.CombinData("isb", (int)Done, playerId, player.CloudSave);
                case 2:
                    if (player.CloudSave == null)
                    {
                        return SaveFailure(sub, NoCloudSave);
                    }
                    player.CloudSave = null;
                    Log("LogicServer: cloud save of " + player.Email + " deleted");
                    return ByteTool.CombinData("i", (int)Done);
                case 3:
                    List<object> info = ByteTool.SplitData(ref pos, "is", data);
                    player.HeadIcon = (int)info[0];
                    player.PlayerName = (string)info[1];
                    return ByteTool.CombinData("isis", (int)Done, playerId, player.HeadIcon, player.PlayerName);
                default:
                    return SaveFailure(sub, BadData);
            }
        }

        // A failed DT_ULSAVE reply, with every field the client reads after the result.
        private byte[] SaveFailure(int sub, uint code)
        {
            switch (sub)
            {
                case 0:
                    return ByteTool.CombinData("ii", (int)code, code == UploadTooSoon ? State.UploadCooldownSeconds : 0);
                case 1:
                    return ByteTool.CombinData("is", (int)code, "0");
                case 3:
                    return ByteTool.CombinData("isis", (int)code, "0", 0, string.Empty);
                default:
                    return ByteTool.CombinData("i", (int)code);
            }
        }
    }
}
