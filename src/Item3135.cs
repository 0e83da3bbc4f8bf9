/// <summary>
/// 果实地产出的道具（3135）
/// </summary>
public class Item3135 : Item
{
}
