/// <summary>
/// 精灵专属装备（4101-4107）：选择可以装备它的精灵穿上
/// </summary>
public class ExclusiveEquipment : Item
{
    /// <summary>
    /// Only the root is deactivated, not destroyed, so the same panel instance can be shown again.
    /// </summary>
    public override void ApplyUsingInPanel(int useAmount)
    {
        //从专属装备界面打开时先隐藏该界面，取消选择后由选择界面恢复
        if (Panel_ExclusiveEquipment.Instance != null)
        {
            Panel_ExclusiveEquipment.Instance.root.SetActive(false);
        }
        // Runs whether or not that panel existed.
        Panel_Backpack_SelectPanel.Instance.ShowSelectPokemonPanelForExclusiveEquipment();
    }
}
