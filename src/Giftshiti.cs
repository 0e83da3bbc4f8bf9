using System.Collections.Generic;

/// <summary>
/// 邮箱（以 JSON 存档）：好友申请和系统邮件
/// </summary>
public class Giftshiti
{
    public static Giftshiti I { get; set; } = new Giftshiti();

    //  好友申请：自己的ID、申请者ID、头像、名字
    public List<string> myId = new List<string>();
    public List<string> requestId = new List<string>();
    public List<int> requestIcon = new List<int>();
    public List<string> requestName = new List<string>();
    public int requestCount;

    //  系统邮件：标题、内容、附带礼物、是否已读（新邮件在前）
    public int length;
    public List<string> title1 = new List<string>();
    public List<string> conten1 = new List<string>();
    public List<string> gift1 = new List<string>();
    public List<bool> isReadList = new List<bool>();

    /// <summary>
    /// 清空邮箱（存档删除时）
    /// </summary>
    public void CleanFriendEmail()
    {
        // All lists and both counters are reset together, so no counter keeps a stale value after
        // its lists are emptied.
        myId.Clear();
        requestId.Clear();
        requestIcon.Clear();
        requestName.Clear();
        requestCount = 0;
        length = 0;
        title1.Clear();
        conten1.Clear();
        gift1.Clear();
        isReadList.Clear();
    }
}
