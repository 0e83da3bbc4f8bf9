/*
 * Serializable team rows for trainer NPCs and the asset that holds them, looked up by the NPC's
 * nameKey.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 训练师NPC的队伍（电脑精灵配置编号）和胜利奖励金币
/// </summary>
[Serializable]
public class FightTalkData
{
    public string nameKey;
    public List<int> aiIds = new List<int>();
    public int gold;
}

public class FightTalkDataMgr : ScriptableObject
{
    public List<FightTalkData> database;

    /// <summary>
    /// Returns the first row whose nameKey matches, or null when none does.
    /// </summary>
    public FightTalkData GetTeam(string nameKey)
    {
        foreach (FightTalkData data in database)
        {
            if (data.nameKey == nameKey)
            {
                return data;
            }
        }
        return null;
    }
}
