// The kinds of request and push on the logic/socket server's connection (RemoteCommunicationMar and the
// server stand-in stubs/GameServer share them). The body layouts are at the top of RemoteCommunicationMar.
namespace net
{
    public enum LogicCommand
    {
        Connect = 1,
        Flag = 2,
        SendActivationCode = 3,
        Activate = 4,
        SendCaptcha = 5,
        ChangePassword = 6,
        GameLogic = 7,
        GetSystemMail = 8,

        // Pushes: server to client, sequence number 0, no answer.
        PushChatModReq = 20,
        PushNormalChat = 21,
        PushFriendReqMail = 22,
    }
}
