/// <summary>
/// 果实地产出的道具（3139）
/// </summary>
public class Item3139 : Item
{
}
