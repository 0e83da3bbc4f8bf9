/*
 * Loads two data assets from Resources on demand and forwards box and award lookups to them. Init
 * must run before GetBox or GetLotteryAward, because both dereference the loaded assets; repeated
 * Init calls keep what is already loaded.
 */
using System.Collections.Generic;
using UnityEngine;

public class LotteryManager : MonoSingleton<LotteryManager>
{
    private LotteryDataMgr dataMgr;

    private LotteryAwardDataMgr awardDataMgr;

    public void Init()
    {
        if (dataMgr == null)
        {
            dataMgr = Resources.Load<LotteryDataMgr>("LotteryDataMgr");
        }

        if (awardDataMgr == null)
        {
            awardDataMgr = Resources.Load<LotteryAwardDataMgr>("LotteryAwardDataMgr");
        }
    }

    public Lottery_box GetBox(int id)
    {
        return dataMgr.GetBox(id);
    }

    public List<LotteryAward> GetLotteryAward(int boxAwardId)
    {
        return awardDataMgr.GetLotteryAward(boxAwardId);
    }
}
