/// <summary>
/// 免疫状态
/// </summary>
public enum RareElfImmuneState
{
    /// <summary>
    /// 没有免疫
    /// </summary>
	None = 0,
    /// <summary>
    /// 随机状态
    /// </summary>
	RandomState,
    /// <summary>
    /// 免疫睡眠
    /// </summary>
	ImmuneSleep,
    /// <summary>
    /// 免疫束缚
    /// </summary>
	ImmuneBound,
    /// <summary>
    /// 免疫毒
    /// </summary>
	ImmunePoisoning,
    /// <summary>
    /// 免疫烧伤
    /// </summary>
    ImmuneBurn,
    /// <summary>
    /// 免疫麻痹
    /// </summary>
    ImmunePalsy,
    /// <summary>
    /// 免疫冰冻
    /// </summary>
    ImmuneFrozen,
    /// <summary>
    /// 免疫混乱
    /// </summary>
    ImmuneChaos,
    /// <summary>
    /// 免疫畏惧
    /// </summary>
	ImmuneAfraid
}
