/*
 * Holds the battle's team image names, the current win count and the reward table asset, and
 * forwards reward lookups to that asset.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 宠物大乱斗管理器
/// </summary>
public class PokemonChoasBattleMgr : MonoSingleton<PokemonChoasBattleMgr>
{
    public List<string> selfImageNames { get; set; }
    public List<string> enemyImageNames { get; set; }
    public int victory { get; set; }
    private PokemonChoasBattleWinRewardDataMgr rewardDataMgr;

    public PokemonChoasBattleReward GetReward(int victorycount)
    {
        return rewardDataMgr.GetReward(victorycount);
    }

    public void Init()
    {
        selfImageNames = new List<string>();
        enemyImageNames = new List<string>();
        // Init must run before GetReward; the asset is loaded from Resources only once, while the
        // name lists are replaced on every call.
        if (rewardDataMgr == null)
        {
            rewardDataMgr = Resources.Load<PokemonChoasBattleWinRewardDataMgr>("PokemonChoasBattleWinRewardDataMgr");
        }
    }
}
