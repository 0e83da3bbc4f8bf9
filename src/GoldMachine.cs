/// <summary>
/// 金币机器（3035）：携带道具，装备后战斗获得更多金币
/// </summary>
public class GoldMachine : HeldItem
{
}
