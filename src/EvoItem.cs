/// <summary>
/// 精灵进化道具（进化石 3161, 3501-3556）：携带道具，装备在精灵身上时不在背包中显示
/// </summary>
public class EvoItem : Item
{
    public override void ApplyUsingInPanel(int useAmount)
    {
        Panel_Backpack_SelectPanel.Instance.ShowSelectPokemonPanel(EndSelect);
    }

    // 装备到所选精灵身上，不消耗数量
    private string EndSelect(PokemonData pokeData, ICount icount)
    {
        icount.count = 0;
        bool isUse = false;
        return Panel_Backpack_SelectPanel.Instance.UseMachine(this, ref isUse);
    }
}
