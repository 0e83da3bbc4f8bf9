/// <summary>
/// 系统下发的消息类型
/// </summary>
public enum SER_MSG_TYPE
{
	SM_CHAT_WORLD,			// 世界聊天系统消息
	SM_CHAT_LINE,			// 私聊系统消息
	SM_MAIL_SYSTEM,			// 系统邮件
}
