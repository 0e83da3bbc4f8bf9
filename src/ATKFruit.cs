/*
 * Attack fruit used from the backpack: ApplyUsingInPanel keeps the amount and opens the pokemon
 * picker, which calls EndSelect with the chosen pokemon. EndSelect refuses a pokemon whose effort
 * total or attack effort is already at its limit, consuming none. Otherwise it applies the change
 * and reports the gain.
 */
using Pokemon;

/// <summary>
/// 攻击努力值果实：提升精灵的攻击努力值（单项上限255，总和上限510）
/// </summary>
public class ATKFruit : Item
{
    public int attack;

    private int useAmount;

    private static string TipTotalFull { get { return Localization.Get("k5141"); } }
    private static string TipAttackFull { get { return Localization.Get("k5142"); } }
    private static string TipDone { get { return Localization.Get("k5143"); } }

    public override void ApplyUsingInPanel(int useAmount)
    {
        this.useAmount = useAmount;
        Panel_Backpack_SelectPanel.Instance.ShowSelectPokemonPanel(EndSelect);
    }

    private string EndSelect(PokemonData pkm, ICount icount)
    {
        string _name = pkm.GetDatabase().GetName();
        // The total is checked first, so a pokemon at both limits gets the total message.
        if (pkm.struggling.Total() >= PokemonAbility.MaxStrugglingTotal)
        {
            icount.count = 0;
            return string.Format(TipTotalFull, _name);
        }

        if (pkm.struggling.attack >= 255)
        {
            icount.count = 0;
            return string.Format(TipAttackFull, _name);
        }

        icount.count = useAmount;
        PokemonAbility p = new PokemonAbility();
        p.attack = attack * -useAmount;
        int preValue = pkm.struggling.attack;
        pkm.struggling.AddStruggling(p);
        // The gain is measured before and after AddStruggling, so whatever limiting AddStruggling
        // applies shows in the message.
        int currValue = pkm.struggling.attack - preValue;
        return string.Format(TipDone, _name, currValue);
    }
}
