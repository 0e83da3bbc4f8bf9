/*
 * Builds one side of a battle as an ordered list of BattlePkm. The player's side comes from the
 * pokemon in the current save. The computer side and the chaos-battle own side resolve each
 * setting id to a pokemon at the configured level through NewPokemon. A missing setting or pokemon
 * record throws InvalidOperationException, so no partly filled player is returned. During the
 * fight, GetFightingPkm walks the same list order.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 战斗中的一方玩家：他的精灵队伍，按顺序上场
/// </summary>
public class BattlePlayer
{
    public bool isLeft;                 //  我方（左方）
    public bool canCatch;               //  可捕捉对方精灵
    public bool canRunAway;             //  可逃跑
    public List<BattlePkm> pkms = new List<BattlePkm>();

    /// <summary>
    /// 天罡精灵挑战的我方：背包中的精灵，能力按鼓舞倍率提升
    /// </summary>
    public static BattlePlayer GenerateCelestialMonsterChallangeSelfPlayer(float abilityScale, string celeName)
    {
        BattlePlayer player = GenerateSelfPlayer();
        foreach (BattlePkm pkm in player.pkms)
        {
            // Scaling is applied after the team is built, to every member alike.
            pkm.ScaleAbility(abilityScale);
        }
        Debug.Log("挑战天罡精灵 " + celeName + "，能力倍率 " + abilityScale);
        return player;
    }

    /// <summary>
    /// 普通对战的我方：背包中的精灵
    /// </summary>
    public static BattlePlayer GenerateSelfPlayer()
    {
        // canCatch and canRunAway stay false for the player's own side.
        BattlePlayer player = new BattlePlayer { isLeft = true };
        foreach (PokemonData pd in DataManager.I.currData.GetPokemons())
        {
            // The second argument is true only for the player's saved pokemon; generated teams
            // pass false.
            player.pkms.Add(new BattlePkm(pd, true));
        }
        return player;
    }

    /// <summary>
    /// 电脑方：按电脑精灵配置编号生成
    /// </summary>
    public static BattlePlayer GenerateAIPlayer(List<int> aiIds, bool canCatch, bool canRunAway)
    {
        BattlePlayer player = new BattlePlayer { isLeft = false, canCatch = canCatch, canRunAway = canRunAway };
        // Ids are taken in list order, and a repeated id adds another pokemon.
        foreach (int id in aiIds)
        {
            PokemonAISettings setting = PokemonMgr.Instance.GetPokemonAISettings(id);
            // A single bad id aborts the whole build, not just that entry.
            if (setting == null)
            {
                throw new InvalidOperationException("没有电脑精灵配置 " + id);
            }
            player.pkms.Add(new BattlePkm(NewPokemon(setting.pokemonId, setting.lv), false));
        }
        return player;
    }

    /// <summary>
    /// 宠物大乱斗的我方：按大乱斗精灵配置编号生成（不是玩家自己的精灵）
    /// </summary>
    public static BattlePlayer GeneratePokemonChoasBattleSelfPlayer(List<int> selfSettingIds)
    {
        BattlePlayer player = new BattlePlayer { isLeft = true };
        foreach (int id in selfSettingIds)
        {
            PokemonChoasBattleSelf setting = PokemonMgr.Instance.GetPokemonChoasBattleSelfSettings(id);
            if (setting == null)
            {
                throw new InvalidOperationException("没有大乱斗精灵配置 " + id);
            }
            player.pkms.Add(new BattlePkm(NewPokemon(setting.pokemonId, setting.lv), false));
        }
        return player;
    }

    private static PokemonData NewPokemon(int pokemonId, int lv)
    {
        PokemonDataInDB db = PokemonMgr.Instance.GetPokemonDataInDB(pokemonId);
        if (db == null)
        {
            throw new InvalidOperationException("没有精灵 " + pokemonId);
        }
        // A fresh PokemonData is created on each call, so the same id twice yields two separate
        // objects.
        return db.RandomPokemon(lv);
    }

    /// <summary>
    /// 当前场上的精灵：第一只未倒下的，全部倒下时为空
    /// </summary>
    public BattlePkm GetFightingPkm()
    {
        // Order decides who fights next. With [A down, B up, C up] it returns B; an empty or
        // all-down list gives null.
        foreach (BattlePkm pkm in pkms)
        {
            if (!pkm.deaded)
            {
                return pkm;
            }
        }
        return null;
    }
}
