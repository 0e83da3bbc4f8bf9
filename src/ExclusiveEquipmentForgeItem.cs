/// <summary>
/// 专属装备制作图纸（3901-3908）：背包交给 Panel_BuildEquip 打造
/// </summary>
public class ExclusiveEquipmentForgeItem : Item
{
}
