/// <summary>
/// 金币机器（3035）：携带道具，装备后战斗获得更多金币
/// </summary>
public class GoldMachine : Item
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
