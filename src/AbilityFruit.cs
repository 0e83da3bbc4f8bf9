/*
 * Item use that raises all six individual values of one chosen pokemon by one point each.
 * ApplyUsingInPanel keeps the amount and opens the pokemon picker with EndSelect as its callback.
 * EndSelect steps each value with Up, which stops at MaxIndividual, and counts the rise by
 * comparing the sums before and after. It writes a count into icount and returns the tip text.
 */
using Pokemon;

/// <summary>
/// 觉醒果（3018）：精灵的六项个体值各提升1点（上限31）
/// </summary>
public class AbilityFruit : Item
{
    public const int MaxIndividual = 31;

    private const string TipMax = "k8246";      //个体值已满
    private const string TipDone = "k8247";     //个体值提升了

    private int useAmount;

    public override void ApplyUsingInPanel(int useAmount)
    {
        this.useAmount = useAmount;
        Panel_Backpack_SelectPanel.Instance.ShowSelectPokemonPanel(EndSelect);
    }

    private string EndSelect(PokemonData pkm, ICount icount)
    {
        PokemonAbility iv = pkm.individual;
        int before = Sum(iv);
        iv.health = Up(iv.health);
        iv.attack = Up(iv.attack);
        iv.defence = Up(iv.defence);
        iv.specificAttack = Up(iv.specificAttack);
        iv.specificDefence = Up(iv.specificDefence);
        iv.speed = Up(iv.speed);
        // Only values below 31 rise, so up ranges from 0 to 6. For example 31,31,30,31,29,31
        // becomes 31,31,31,31,30,31 and up is 2. When up is 0, count 0 is reported instead of
        // useAmount.
        int up = Sum(iv) - before;
        string _name = pkm.GetDatabase().GetName();
        if (up == 0)
        {
            icount.count = 0;
            return string.Format(Localization.Get(TipMax), _name);
        }
        icount.count = useAmount;
        return string.Format(Localization.Get(TipDone), GetName(), _name, up);
    }

    private static int Up(int value)
    {
        return value < MaxIndividual ? value + 1 : value;
    }

    private static int Sum(PokemonAbility iv)
    {
        return iv.health + iv.attack + iv.defence + iv.specificAttack + iv.specificDefence + iv.speed;
    }
}
