/*
 * Grants the base diamonds, then creates one level-100 pokemon per id in pokemonId and captures it
 * into the current save. Grant records the captured pokemon in captured, and ListGranted builds
 * its entries from that list, so pokemon are listed only after a Grant has run.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 钻石精灵礼包（3074）：获得 Diamond 钻石和 pokemonId 中的全部精灵
/// </summary>
public class Diamond_PokemondGift : DiamondGift
{
    private const int PokemonLevel = 100;

    public List<int> pokemonId = new List<int>();

    //最近一次发放中捕获成功的精灵
    private List<PokemonData> captured = new List<PokemonData>();

    //发放钻石和精灵，记下捕获成功的精灵
    protected override void Grant()
    {
        base.Grant();
        GameData gameData = DataManager.I.currData;
        // A fresh list for each grant means the listing covers only the latest grant.
        captured = new List<PokemonData>();
        for (int i = 0, j = pokemonId.Count; i < j; i++)
        {
            PokemonDataInDB db = PokemonMgr.Instance.GetPokemonDataInDB(pokemonId[i]);
            if (db == null)
            {
                Debug.LogWarning("[Error] 礼包精灵不存在, pokemonId = " + pokemonId[i]);
                // An unknown id is logged and skipped; the remaining ids are still granted.
                continue;
            }
            // Random stats at the fixed level, then TryLearnNewSkill runs before capture.
            PokemonData pd = db.RandomPokemon(PokemonLevel);
            pd.TryLearnNewSkill();
            if (gameData.CapturePokemon(pd))
            {
                captured.Add(pd);
            }
            else
            {
                Debug.LogWarning("获得精灵失败, pokemonId = " + pokemonId[i]);
            }
        }
    }

    protected override void ListGranted(List<MallShowString> ret)
    {
        base.ListGranted(ret);
        for (int i = 0, j = captured.Count; i < j; i++)
        {
            PokemonDataInDB db = captured[i].GetDatabase();
            // Each captured pokemon gets its own entry with amount 1 and carries its PokemonData
            // in _pd.
            ret.Add(new MallShowString()
            {
                amount = 1,
                name = db.GetName(),
                icon = db.icon,
                hashId = db.hashId,
                _pd = captured[i],
            });
        }
    }
}
