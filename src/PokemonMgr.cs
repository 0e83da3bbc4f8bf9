/*
 * ScriptableObject table loaded from Resources/PokemonMgr on the first Instance access and cached
 * in a static field. Its lookups scan the lists by id with List.Find and return null when nothing
 * matches.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 精灵数据表（Resources/PokemonMgr）：精灵、技能、对战设置
/// </summary>
public class PokemonMgr : ScriptableObject
{
    private static PokemonMgr _instance;

    public List<PokemonDataInDB> pokemons;

    public List<SkillDataInDB> skills;

    public List<PokemonAISettings> aiSettings;

    public List<PokemonChoasBattleSelf> choasBattleSelfSettings;

    public static PokemonMgr Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = Resources.Load<PokemonMgr>("PokemonMgr");
            }
            return _instance;
        }
    }

    public PokemonDataInDB GetPokemonDataInDB(int id)
    {
        return pokemons.Find(p => p.hashId == id);
    }

    public string GetPkmName(int id)
    {
        // The id must exist in pokemons, because the Find result is used without a null check, and
        // GetPkmHeadImage does the same.
        return GetPokemonDataInDB(id).GetName();
    }

    public string GetPkmHeadImage(int id)
    {
        return GetPokemonDataInDB(id).icon;
    }

    /// <summary>
    /// 精灵在界面上的特效名
    /// </summary>
    public string GetUFxName(int id)
    {
        // Built from the id alone, so id 25 gives ufx_25, without checking the table.
        return "ufx_" + id;
    }

    public SkillDataInDB GetSkillDataInDB(int id)
    {
        return skills.Find(s => s.hashId == id);
    }

    public PokemonAISettings GetPokemonAISettings(int id)
    {
        return aiSettings.Find(s => s.id == id);
    }

    public PokemonChoasBattleSelf GetPokemonChoasBattleSelfSettings(int id)
    {
        return choasBattleSelfSettings.Find(s => s.id == id);
    }
}
