/*
 * Looks up missions and rewards in a MissionTable asset loaded from Resources on first use, and
 * pays rewards into the current game data. CompleteMission marks a mission done and then pays its
 * award through ApplyAwards. ApplyAwards gives an item when the reward's hash id names one, and
 * otherwise captures random pokemon from that database entry.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 任务管理：任务表、奖励表，完成任务和发放奖励（道具或精灵）
/// </summary>
public class MissionManager : MonoSingleton<MissionManager>
{
    [Serializable]
    public class MissionInfo
    {
        public int id;
        public string titleKey;
        public string descKey;
        public int awardId;
        public int awardAmount = 1;
        public bool completed;
    }

    public class MissionTable : ScriptableObject
    {
        public List<MissionInfo> missions = new List<MissionInfo>();
        public List<MissionAward> awards = new List<MissionAward>();
    }

    /// <summary>奖励精灵的默认等级</summary>
    private const int AwardPokemonLevel = 5;

    private MissionTable m_Table;

    private MissionTable Table
    {
        get
        {
            if (m_Table == null)
            {
                m_Table = Resources.Load<MissionTable>("MissionTable");
            }
            return m_Table;
        }
    }

    public List<MissionInfo> GetMissions()
    {
        return Table.missions;
    }

    public MissionInfo GetMission(int id)
    {
        List<MissionInfo> missions = Table.missions;
        for (int i = 0; i < missions.Count; i++)
        {
            if (missions[i].id == id)
            {
                return missions[i];
            }
        }
        return null;
    }

    /// <summary>
    /// 完成任务并发放奖励；已完成或不存在时返回 false
    /// </summary>
    public bool CompleteMission(int id)
    {
        MissionInfo mission = GetMission(id);
        if (mission == null || mission.completed)
        {
            return false;
        }
        // Completed is set before paying, and a failed payout does not undo it; the flag lives on
        // the loaded table object.
        mission.completed = true;
        // An awardId of zero or less means the mission has no reward.
        if (mission.awardId > 0)
        {
            ApplyAwards(mission.awardId, mission.awardAmount);
        }
        return true;
    }

    public MissionAward GetAward(int id)
    {
        List<MissionAward> awards = Table.awards;
        for (int i = 0; i < awards.Count; i++)
        {
            if (awards[i].id == id)
            {
                return awards[i];
            }
        }
        return null;
    }

    /// <summary>
    /// 发放一个奖励 num 份：奖励的 data[0] 是道具或精灵的 hashId
    /// </summary>
    public bool ApplyAwards(int id, int num)
    {
        MissionAward award = GetAward(id);
        if (award == null || award.data.Count == 0)
        {
            Debug.LogWarning("奖励ID有误：" + id);
            return false;
        }
        int hashId = award.data[0];
        GameData data = DataManager.I.currData;
        // Items are tried first, so a hash id that matches an item never reaches the pokemon
        // lookup.
        Item item = MonoSingleton<ItemMgr>.Instance.GetItem(hashId);
        if (item != null)
        {
            data.UpdateItemAmount(hashId, num);
            return true;
        }
        PokemonDataInDB db = PokemonMgr.Instance.GetPokemonDataInDB(hashId);
        if (db == null)
        {
            return false;
        }
        // Each copy is a separate capture at level 5, and the loop stops at the first failed
        // capture while keeping earlier ones; e.g. num 3 with the second failing gives one pokemon
        // and false.
        for (int i = 0; i < num; i++)
        {
            if (!data.CapturePokemon(db.RandomPokemon(AwardPokemonLevel)))
            {
                return false;
            }
        }
        return true;
    }

    public bool ApplyAwards(List<int> ids, List<int> nums)
    {
        bool ok = true;
        for (int i = 0; i < ids.Count; i++)
        {
            // Missing amounts default to 1, and every award is still tried after a failure; ids
            // [1,2,3] with nums [5] pay 5, 1 and 1.
            ok &= ApplyAwards(ids[i], i < nums.Count ? nums[i] : 1);
        }
        return ok;
    }
}
