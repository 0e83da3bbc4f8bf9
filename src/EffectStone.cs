/// <summary>
/// 石头效果道具（3082-3095）：携带道具，按类型提升精灵能力的百分比
/// </summary>
public class EffectStone : HeldItem
{
    public EffectStone.TType tType;

    /// <summary>
    /// Fourteen values, 0 to 13: a 20 and a 50 variant for each of six stats, then ALL15 and ALL30.
    /// </summary>
    public enum TType
    {
        HP20 = 0,
        HP50,
        ATK20,
        ATK50,
        DEF20,
        DEF50,
        SATK20,
        SATK50,
        SDEF20,
        SDEF50,
        SPE20,
        SPE50,
        ALL15,
        ALL30,
    }
}
