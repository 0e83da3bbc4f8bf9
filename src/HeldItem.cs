/// <summary>
/// 携带道具的基类：在背包中使用时选择精灵并装备到它身上
/// </summary>
public abstract class HeldItem : Item
{
    public override void ApplyUsingInPanel(int useAmount)
    {
        // EndSelect is the callback handed over for the chosen creature.
        Panel_Backpack_SelectPanel.Instance.ShowSelectPokemonPanel(EndSelect);
    }

    // 装备到所选精灵身上，不消耗数量
    private string EndSelect(PokemonData pokeData, ICount icount)
    {
        // The text shown is whatever UseMachine returns for this item; isUse starts false and is
        // passed by reference.
        icount.count = 0;
        bool isUse = false;
        return Panel_Backpack_SelectPanel.Instance.UseMachine(this, ref isUse);
    }
}
