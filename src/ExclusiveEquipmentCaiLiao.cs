/// <summary>
/// 专属装备材料（3900, 3909-3927），打造专属装备时消耗
/// </summary>
public class ExclusiveEquipmentCaiLiao : Item
{
}
