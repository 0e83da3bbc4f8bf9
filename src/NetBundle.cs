/// <summary>
/// 发给帐号服务器的一条消息: a gprotocol message and its id, for NetworkManager.SendMessage
/// </summary>
public class NetBundle
{
    public object protocol;
    /// <summary>
    /// After sending, NetworkManager awaits protocolId + 1 as the answer.
    /// </summary>
    public int protocolId;
}
