/*
 * Loads the super-evolution table and the compose table from Resources and answers lookups over
 * them. Init has to run before any query, since it indexes entries by original ID and builds the
 * list of open original IDs and the list of all evolved IDs. The other methods check membership in
 * those lists, build an evolved PokemonData that carries the original's skills, find a compose
 * recipe by its output item, and filter the player's pokemons down to those that can super-evolve
 * now.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System.Xml.Serialization;
using Region;
using protocol;

using gprotocol;

/// <summary>
/// 超级进化
/// </summary>

public class SuperEvolutionDataMGR: ScriptableObject
{
    [SerializeField]
    private List<SuperEvolution> dataList;
    /// <summary>
    /// Returns the serialized list itself rather than a copy, and it may be null.
    /// </summary>
    public List<SuperEvolution> GetData()
    {
        return dataList;
    }
}

public class SuperEvolutionDataManager : MonoSingleton<SuperEvolutionDataManager>
{
    private SuperEvolutionDataMGR dataMgr;
    private SuperEvolutionComposeData composeData;
    private Dictionary<int,SuperEvolution> dataDic = new Dictionary<int, SuperEvolution>();
    
    //所有进化后精灵id
    private List<int> afterIds = new List<int>();
    //可以进化的id
    private List<int> beforeIds = new List<int>();

    public void Init()
    {
        // Each asset is loaded only while its field is still null, so later calls reuse it.
        if (dataMgr == null)
        {
            dataMgr = Resources.Load<SuperEvolutionDataMGR>("SuperEvolutionDataMGR");
        }
        if (composeData == null)
        {
            composeData = Resources.Load<SuperEvolutionComposeData>("SuperEvolutionComposeData");
        }
        List<SuperEvolution> list = dataMgr.GetData();

        if (list != null)
        {
            for (int i = 0, max = list.Count; i < max; i++)
            {
                SuperEvolution se = list[i];
                // Add throws on a duplicate pmOrginID, and that includes a repeated Init, because
                // nothing here clears the dictionary or the two lists.
                dataDic.Add(se.pmOrginID, se);
                // Only entries with isOpen equal to 1 count as evolvable, but every entry's
                // evolved ID goes into afterIds.
                if (se.isOpen == 1)
                {
                    beforeIds.Add(se.pmOrginID);
                }
                afterIds.Add(se.pmAfterID);
            }
        }
    }

    /// <summary>
    /// 获取超级进化信息
    /// </summary>
    /// <param name="pkmId">超级进化前精灵</param>
    /// <returns></returns>
    public SuperEvolution GetSuperEvolution(int pkmId)
    {
        if (dataDic.ContainsKey(pkmId))
        {
            return dataDic[pkmId];
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// 是否超级进化过
    /// </summary>
    /// <param name="pkmId">精灵Hashid</param>
    /// <returns></returns>
    public bool IsSuperEvolved(int pkmId)
    {
        // Linear search over all evolved IDs, whether or not the entry is open.
        return afterIds.Contains(pkmId);
    }

    /// <summary>
    /// 是否可以超级进化
    /// </summary>
    /// <param name="pkmId"></param>
    /// <returns></returns>
    public bool CanSuperEvolved(int pkmId)
    {
        return beforeIds.Contains(pkmId);
    }

    /// <summary>
    /// 取得超级进化后的精灵
    /// </summary>
    /// <param name="pkmId">超级进化后精灵id</param>
    /// <param name="lv">等级</param>
    /// <returns></returns>
    public PokemonData GetSuperEvelutionPkm(int pkmId, int lv)
    {
        // The dictionary is keyed by original ID, so this scans its values for a matching
        // pmAfterID and uses the first match in enumeration order.
        foreach (KeyValuePair<int, SuperEvolution> item in dataDic)
        {
            SuperEvolution value = item.Value;
            if (value.pmAfterID == pkmId)
            {
                PokemonDataInDB afterData = PokemonMgr.Instance.GetPokemonDataInDB(pkmId);
                PokemonDataInDB orginData = PokemonMgr.Instance.GetPokemonDataInDB(value.pmOrginID);
                if (afterData != null && orginData != null)
                {
                    // Both pokemons are rolled at the same level. The original's equipped skills
                    // and then its learned skills are offered to the new one through
                    // TryLearnSkill, and no result is checked.
                    PokemonData orginPd=orginData.RandomPokemon(lv);
                    PokemonData returnPd = afterData.RandomPokemon(lv);

                    for (int i = 0,max=orginPd.skillEquiped.Count; i < max; i++)
                    {
                        returnPd.TryLearnSkill(orginPd.skillEquiped[i].hashId);
                    }
                    for (int i = 0, max = orginPd.skillLearned.Count; i < max; i++)
                    {
                        returnPd.TryLearnSkill(orginPd.skillLearned[i].hashId);
                    }

                    return returnPd;
                }
                else
                {
                    // If either DB record is missing, the search stops and returns null without
                    // trying other entries.
                    break;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// 获取进化道具
    /// </summary>
    /// <param name="itemID">超级进化后进化道具id</param>
    /// <returns></returns>
    public SECompose GetComposeData(int itemID)
    {
        List<SECompose> list = composeData.GetData();
        // The first recipe whose composeItemID matches is returned; if none matches, a message is
        // logged and null is returned.
        for (int i = 0; i < list.Count; i++)
        {
            SECompose sec = list[i];
            if (sec.composeItemID == itemID)
            {
                return sec;
            }
        }
        Debug.Log("找不到对应的进化道具");
        return null;
    }

    /// <summary>
    /// 取得可超级进化的精灵列表
    /// </summary>
    /// <returns></returns>
    public static List<PokemonData> GetSuperEvolvablePkms()
    {
        List<PokemonData> pkms = new List<PokemonData>();
        // Copying into a new list means the removals below never touch the collection that
        // GetPokemons returned.
        pkms.AddRange(DataManager.I.currData.GetPokemons());
        SuperEvolutionDataManager mgr = MonoSingleton<SuperEvolutionDataManager>.Instance;

        // Iterating from the end keeps RemoveAt from shifting entries that have not been visited
        // yet.
        for (int i = pkms.Count-1; i >= 0; --i)
        {
            PokemonData pd = pkms[i];
            SuperEvolution se=mgr.GetSuperEvolution(pd.hashId);
            // A pokemon stays only if it has an entry, has reached evoLevel, its entry is not
            // closed, it can be fed and it is at max feed level. For example, level 49 with
            // evoLevel 50 is removed.
            if(se==null || pd.lv<se.evoLevel || se.isOpen==0 || !MonoSingleton<PokemonFeedMgr>.Instance.CanFeed(pd.hashId) || !pd.IsMaxFeedLevel())
            {
                pkms.RemoveAt(i);
            }
        }

        return pkms;
    }
}
