/// <summary>
/// 经验机器（3034, 3115）：携带道具，装备后精灵获得更多经验
/// </summary>
public class ExpMachine : Item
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
