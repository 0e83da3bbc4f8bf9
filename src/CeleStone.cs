/// <summary>
/// 圣灵石（3169）：只能对神级（UltraRare）精灵使用，在能力界面提升其个体值（UIAbilityMenu.UseCeleStone）
/// </summary>
public class CeleStone : Item
{
    /// <summary>
    /// Opens the stone's own picker without keeping useAmount, unlike the fruits, which keep it for
    /// their callback.
    /// </summary>
    public override void ApplyUsingInPanel(int useAmount)
    {
        Panel_Backpack_SelectPanel.Instance.ShowSelectPokemonPanelForCeleStone();
    }
}
