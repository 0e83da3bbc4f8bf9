/// <summary>
/// 石头效果道具（3082-3095）：携带道具，按类型提升精灵能力的百分比
/// </summary>
public class EffectStone : Item
{
    public EffectStone.TType tType;

    public enum TType
    {
        HP20 = 0,
        HP50,
        ATK20,
        ATK50,
        DEF20,
        DEF50,
        SATK20,
        SATK50,
        SDEF20,
        SDEF50,
        SPE20,
        SPE50,
        ALL15,
        ALL30,
    }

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
