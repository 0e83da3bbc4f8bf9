/*
 * One row of the cool-down table that TimeSpaceMgr.GetCD searches.
 */
using System;

/// <summary>
/// 时空之门冷却：从某层起、当天已进入某次数起，冷却分钟数和每分钟跳过所需金币
/// </summary>
[Serializable]
public class TimeSpaceCD
{
    public int layer;
    public int inCount;
    public int cdTime;
    public int cdTimeMoney;
}
