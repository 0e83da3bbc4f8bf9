/// <summary>
/// 精灵的异常状态
/// </summary>
public enum AbnormalState
{
    None,
    Sleep,      // 睡眠
    Poisoning,  // 中毒
    Palsy,      // 麻痹
    Burn,       // 灼烧
    Frozen,     // 冻结
    Afraid,     // 害怕
    Chaos,      // 混乱
    All,        // 全部（解除用）
}
