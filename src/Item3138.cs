/// <summary>
/// 果实地产出的道具（3138）
/// </summary>
public class Item3138 : Item
{
}
