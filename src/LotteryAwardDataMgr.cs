/*
 * ScriptableObject asset holding award entries, filtered by box.
 */
using System.Collections.Generic;
using UnityEngine;

public class LotteryAwardDataMgr : ScriptableObject
{
    [SerializeField] private List<LotteryAward> awardList;

    /// <summary>
    /// Scans in list order and returns the stored instances themselves, not clones; the result is
    /// an empty list when nothing matches.
    /// </summary>
    public List<LotteryAward> GetLotteryAward(int boxAwardId)
    {
        List<LotteryAward> list = new List<LotteryAward>();

        int num = awardList.Count;

        for (int i = 0; i < num; i++)
        {
            if (awardList[i].boxAwardId == boxAwardId)
            {
                list.Add(awardList[i]);
            }
        }
        
        return list;
    }
}
