/*
 * Component singleton that forwards the two event keys to AchievementMan, and scans one category
 * of groups for a reward that can be claimed.
 */
using System.Collections.Generic;

/// <summary>
/// 成就工具：记录触发成就的事件，检查有没有可领取的成就（主菜单红点）
/// </summary>
public class AchievementTool : MonoSingleton<AchievementTool>
{
    public const string PkmBrawl = "PkmBrawl";
    public const string TimeSpace = "TimeSpace";

    /// <summary>
    /// 这类成就里有达成但未领取的
    /// </summary>
    public bool CheckAchievementState(List<List<Achievement>> list)
    {
        // Returns at the first CanReceive entry; an empty list, or only empty groups, gives false.
        for (int i = 0; i < list.Count; i++)
        {
            for (int j = 0; j < list[i].Count; j++)
            {
                if (list[i][j].CanReceive)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>参加了一次圣殿战</summary>
    public void CatchPkmBrawl()
    {
        AchievementMan.Instance.AddProgress(PkmBrawl);
    }

    /// <summary>进入了一次时空之门</summary>
    public void CatchTimeSpace()
    {
        AchievementMan.Instance.AddProgress(TimeSpace);
    }
}
