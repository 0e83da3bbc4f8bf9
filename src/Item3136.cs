/// <summary>
/// 果实地产出的道具（3136, 3175）
/// </summary>
public class Item3136 : Item
{
}
