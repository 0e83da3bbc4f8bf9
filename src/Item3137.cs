/// <summary>
/// 果实地产出的道具（3137）
/// </summary>
public class Item3137 : Item
{
}
