/*
 * Reward table asset, loaded by PokemonChoasBattleMgr, mapping win counts to reward rows.
 */
using UnityEngine;
using System.Collections.Generic;

public class PokemonChoasBattleWinRewardDataMgr : ScriptableObject
{
    public static PokemonChoasBattleWinRewardDataMgr Instance;
    [SerializeField]
    List<PokemonChoasBattleReward> pokemonchoasbattlereward = new List<PokemonChoasBattleReward>();

    public PokemonChoasBattleReward GetReward(int index)
    {
        // Linear search: the first row whose victorycount equals index is returned, and null comes
        // back when none matches.
        for (int i = 0, imax = pokemonchoasbattlereward.Count; i < imax; ++i)
        {
            if (index == pokemonchoasbattlereward[i].victorycount)
            {
                return pokemonchoasbattlereward[i];
            }
        }
        return null;
    }
}
