/// <summary>
/// 果实地产出的道具（3174）
/// </summary>
public class Item3174 : Item
{
}
