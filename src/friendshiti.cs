/*
 * Friend data shared as three static lists: IDs, icon numbers and names.
 */
using System.Collections.Generic;

/// <summary>
/// 好友列表（从好友服务器取得）：ID、头像序号、名字
/// </summary>
public static class friendshiti
{
    public static List<string> friendId = new List<string>();
    public static List<int> friendIcon = new List<int>();
    public static List<string> friendName = new List<string>();
}
