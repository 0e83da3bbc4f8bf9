/*
 * Fixed map from each BattleAttribute to its icon sprite name, with None mapped to an empty
 * string.
 */
using System.Collections.Generic;

/// <summary>
/// 属性对应的图标名
/// </summary>
public static class AttIconName
{
    /// <summary>
    /// Read through an indexer, so an integer cast to BattleAttribute with no entry here throws
    /// KeyNotFoundException.
    /// </summary>
    public static readonly Dictionary<BattleAttribute, string> names = new Dictionary<BattleAttribute, string>
    {
        { BattleAttribute.None, string.Empty },
        { BattleAttribute.Wood, "icon_mu" },
        { BattleAttribute.Water, "icon_shui" },
        { BattleAttribute.Wind, "icon_feng" },
        { BattleAttribute.Fire, "icon_huo" },
        { BattleAttribute.Machine, "icon_jixie" },
        { BattleAttribute.Thunder, "icon_lei" },
        { BattleAttribute.Soil, "icon_tu" },
        { BattleAttribute.Fighting, "icon_gedou" },
        { BattleAttribute.Light, "icon_guang" },
        { BattleAttribute.Dark, "icon_an" },
    };
}
