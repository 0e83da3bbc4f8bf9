/// <summary>
/// 统计精灵个数
/// </summary>
public enum PmType
{
    /// <summary>
    /// 幻兽总数
    /// </summary>
    pmNum = 1,
    parNum = 2,
    ultra = 5,
    high = 4,
    super = 3,
    /// <summary>
    /// 总幻兽等级
    /// </summary>
    level = 6,
    /// <summary>
    /// 幻兽进化
    /// </summary>
    evolutionNum = 7,
    /// <summary>
    /// 精灵升级瞬间
    /// </summary>
    fullLevel = 8,
    /// <summary>
    /// 徽章总个数
    /// </summary>
    badgeNum = 9,
    /// <summary>
    /// 总捕获幻兽
    /// </summary>
    pmFish = 10,
    /// <summary>
    /// 通过进化方式捕获幻兽
    /// </summary>
    pmFishEvo = 11,
    pmFishSuper = 12,
    box = 13,
    npc = 14,
    mainMission = 15,
    branchMission = 16,
    Fruittrees = 17,
    temporal = 18,
    PkmBrawl = 19,
    FruitPkm = 20,
    TreeSeeds = 21,
}
