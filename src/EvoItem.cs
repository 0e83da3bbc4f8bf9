/// <summary>
/// 精灵进化道具（进化石 3161, 3501-3556）：携带道具，装备在精灵身上时不在背包中显示
/// </summary>
public class EvoItem : HeldItem
{
}
