/*
 * ScriptableObject holding two integer lists of fusion settings, with no logic of its own.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 精灵融合配置表（Resources/PokemonCompositionData）：基础成功率(%)和等级基准
/// </summary>
public class PokemonCompositionData : ScriptableObject
{
    public List<int> probability;

    public List<int> lvfactor;
}
