/// <summary>
/// 果实地产出的道具（3134）
/// </summary>
public class Item3134 : Item
{
}
