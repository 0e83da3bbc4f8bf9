/// <summary>
/// 道具类型
/// </summary>
public enum ItemType
{
    Undefined = 0,	//	无定义
    Function = 1,		//	功能道具
    Consumable = 2,	//	消耗道具
    /// <summary>
    /// 重要物品
    /// </summary>
    Importance = 3,	//	重要物品
    Equipment = 4, 	// 装备
    Task = 5,         // 任务道具
    /// <summary>
    /// 充值（钻石）
    /// </summary>
    Recharge = 6,
    SuperEvolution = 7,// 超进化结晶
    ExclusiveEquipment = 8,// 专属装备
}
