using UnityEngine;

/// <summary>
/// 类似NPC行为的标签，默认大多数为空，目前对此声明有"对战，任务，对战&任务，障碍"
/// </summary>
public enum RoleFunType
{
    Default = 0,        //  默认形态，站立
    Task = 1,           //  会有小黄！点
    Fight = 2,          //  会有战斗，点开对话自动进入战斗，战斗完消失
    Blockade = 3,       // 剧情挡路的障碍
}
