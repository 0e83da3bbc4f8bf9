/// <summary>
/// 战斗模式
/// </summary>
public enum BattleMode
{
    Normal,             //  普通对战（野外训练师）
    GodMonster,         //  天罡精灵挑战
    BigChaosFight,      //  宠物大乱斗（混沌异世界）
}
