/// <summary>
/// 经验机器（3034, 3115）：携带道具，装备后精灵获得更多经验
/// </summary>
public class ExpMachine : HeldItem
{
}
