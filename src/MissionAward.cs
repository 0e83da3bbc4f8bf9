/*
 * One reward definition; ApplyAwards reads only data[0] and treats an empty data list as invalid.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 奖励：编号、图标、名称，data[0] 为道具或精灵的 hashId
/// </summary>
[Serializable]
public class MissionAward
{
    public int id;
    public string icon;
    public string titleKey;
    public List<int> data = new List<int>();
}
