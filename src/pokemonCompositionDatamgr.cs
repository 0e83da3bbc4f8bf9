/*
 * Loads the fusion configuration asset from Resources once and hands out its base success rates
 * and level bases.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 精灵融合界面上的配置数据：成功率和等级基准
/// </summary>
public class pokemonCompositionDatamgr : MonoBehaviour
{
    private PokemonCompositionData data;

    /// <summary>
    /// Must run before either getter, since both read data directly; later calls keep the asset
    /// already loaded.
    /// </summary>
    public void InitList()
    {
        if (data == null)
        {
            data = Resources.Load<PokemonCompositionData>("PokemonCompositionData");
        }
    }

    /// <summary>
    /// 基础成功率(%)
    /// </summary>
    public List<int> GetProbability()
    {
        return data.probability;
    }

    /// <summary>
    /// 副精灵等级基准，高出的等级增加成功率
    /// </summary>
    public List<int> GetLvfactor()
    {
        return data.lvfactor;
    }
}
