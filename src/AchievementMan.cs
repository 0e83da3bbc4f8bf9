/*
 * Holds the achievement table and counts events. The table is a lazy singleton that reads the
 * AchievementTable asset once, on first access. It exposes the four lists of groups by reference.
 * AddProgress writes to the same achievementCounts dictionary in the current save that
 * Achievement.IsReached reads. So each achievement with that eventKey advances together.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 成就数据：精灵、事件、战斗、任务四类，每类若干组（每组按阶段排列）
/// </summary>
public class AchievementMan
{
    public class AchievementTable : ScriptableObject
    {
        public List<List<Achievement>> pmList = new List<List<Achievement>>();
        public List<List<Achievement>> eventList = new List<List<Achievement>>();
        public List<List<Achievement>> fightList = new List<List<Achievement>>();
        public List<List<Achievement>> missionList = new List<List<Achievement>>();
    }

    private static AchievementMan _instance;

    public static AchievementMan Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new AchievementMan();
            }
            return _instance;
        }
    }

    public List<List<Achievement>> pmList { get; private set; }
    public List<List<Achievement>> eventList { get; private set; }
    public List<List<Achievement>> fightList { get; private set; }
    public List<List<Achievement>> missionList { get; private set; }

    private AchievementMan()
    {
        AchievementTable table = Resources.Load<AchievementTable>("AchievementTable");
        // A missing asset is replaced by an empty table, so the four lists are empty rather than
        // null, and scans over them return nothing.
        if (table == null)
        {
            table = ScriptableObject.CreateInstance<AchievementTable>();
        }
        pmList = table.pmList;
        eventList = table.eventList;
        fightList = table.fightList;
        missionList = table.missionList;
    }

    /// <summary>
    /// 这个事件的次数加一（记在存档里，计这个事件的成就都按它算进度）
    /// </summary>
    public void AddProgress(string eventKey)
    {
        Dictionary<string, int> counts = DataManager.I.currData.achievementCounts;
        int count;
        // A key not yet present counts as 0, so the first call stores 1.
        counts.TryGetValue(eventKey, out count);
        counts[eventKey] = count + 1;
    }
}
