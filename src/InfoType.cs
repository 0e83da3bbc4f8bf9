public enum InfoType
{
    None,           //  不做任何事情
    World,          //  世界频道
    Current,        //  当前频道， 表示回复上一条消息的来源，不用cache
    Sys             //  系统公告， 不用cache
}
