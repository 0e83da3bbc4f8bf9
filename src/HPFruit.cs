using Pokemon;

/// <summary>
/// 体力努力值果实：提升精灵的体力努力值（单项上限255，总和上限510）
/// </summary>
public class HPFruit : Item
{
    public int health;

    private int useAmount;

    private static string Tips0 { get { return Localization.Get("k5138"); } }
    private static string Tips1 { get { return Localization.Get("k5139"); } }
    private static string Tips2 { get { return Localization.Get("k5140"); } }

    public override void ApplyUsingInPanel(int useAmount)
    {
        this.useAmount = useAmount;
        Panel_Backpack_SelectPanel.Instance.ShowSelectPokemonPanel(EndSelect);
    }

    private string EndSelect(PokemonData pkm, ICount icount)
    {
        string _name = pkm.GetDatabase().GetName();
        if (pkm.struggling.Total() >= PokemonAbility.MaxStrugglingTotal)
        {
            icount.count = 0;
            return string.Format(Tips0, _name);
        }

        if (pkm.struggling.health >= 255)
        {
            icount.count = 0;
            return string.Format(Tips1, _name);
        }

        icount.count = useAmount;
        PokemonAbility p = new PokemonAbility();
        p.health = health * -useAmount;
        int preValue = pkm.struggling.health;
        pkm.struggling.AddStruggling(p);
        int currValue = pkm.struggling.health - preValue;
        return string.Format(Tips2, _name, currValue);
    }
}
