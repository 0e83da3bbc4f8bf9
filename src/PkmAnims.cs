/// <summary>
/// 精灵动画
/// </summary>
public enum PkmAnims
{
    /// <summary>
    /// 待机
    /// </summary>
    Idle = 0,
    /// <summary>
    /// 攻击
    /// </summary>
    Attack,
    /// <summary>
    /// 放技能
    /// </summary>
    Skill,
    /// <summary>
    /// 精灵出场
    /// </summary>
    Enter,
    /// <summary>
    /// 精灵回收
    /// </summary>
    Exit,
    /// <summary>
    /// 精灵死亡
    /// </summary>
    Dead,
    /// <summary>
    /// 精灵受伤
    /// </summary>
    Wound,
    /// <summary>
    /// 精灵加buff
    /// </summary>
    Buff,
    /// <summary>
    /// 精灵异常状态 要解决瞬移问题 提前至待机动画之前
    /// </summary>
    Abnormal,
    /// <summary>
    /// 血条出场
    /// </summary>
    HPBar,
    /// <summary>
    /// 名牌出场
    /// </summary>
    MdRank
}
