using System;

/// <summary>
/// 一个成就：计数的事件、目标次数、当前进度、奖励和是否已领取
/// </summary>
[Serializable]
public class Achievement
{
    public int id;
    public string titleKey;
    public string descKey;
    /// <summary>计数的事件（如 "PkmBrawl" 圣殿战、"TimeSpace" 时空之门）</summary>
    public string eventKey;
    public int target = 1;
    public int progress;
    public int awardId;
    public int awardAmount = 1;
    public bool received;

    public bool IsReached
    {
        get { return progress >= target; }
    }

    /// <summary>达成但还没领奖</summary>
    public bool CanReceive
    {
        get { return IsReached && !received; }
    }
}
