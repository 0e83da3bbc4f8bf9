/*
 * Serializable config for one achievement; progress is not stored here but read from the current
 * save's per-event counts.
 */
using System;

/// <summary>
/// 一个成就：计数的事件、目标次数（进度在存档里）、奖励和是否已领取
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
    public int awardId;
    public int awardAmount = 1;
    public bool received;

    /// <summary>达成：存档里这个事件的次数到了目标</summary>
    public bool IsReached
    {
        get
        {
            int count;
            // An event never recorded leaves count at 0, so any target of 1 or more reads as not
            // reached.
            DataManager.I.currData.achievementCounts.TryGetValue(eventKey, out count);
            return count >= target;
        }
    }

    /// <summary>达成但还没领奖</summary>
    public bool CanReceive
    {
        get { return IsReached && !received; }
    }
}
