/*
 * Raises a pokemon's specificAttack struggling value. After the picker, EndSelect refuses if the
 * struggling total has reached PokemonAbility.MaxStrugglingTotal or specificAttack is at 255.
 * Otherwise it adds a PokemonAbility that carries only specificAttack. The tip texts are looked up
 * through Localization on each access.
 */
using Pokemon;

/// <summary>
/// To store the data of SATKFruit
/// </summary>
public class SATKFruit : Item
{
    public int specificAttack;

    private static string TipTotalFull { get {return Localization.Get("k5147"); } }
    private static string TipSpecificAttackFull { get {return Localization.Get("k5148"); } }
    private static string TipDone { get {return Localization.Get("k5149"); } }

    public override void ApplyUsingInPanel(int useAmount)
    {
        Panel_Backpack_SelectPanel.Instance.ShowSelectPokemonPanel(EndSelect);
    }

    private string EndSelect(PokemonData pkm, ICount icount)
    {
        string _name = pkm.GetDatabase().GetName();
        if (pkm.struggling.Total() >= PokemonAbility.MaxStrugglingTotal)
        {
            icount.count = 0;
            return string.Format(TipTotalFull, _name);
        }

        if (pkm.struggling.specificAttack >= 255)
        {
            icount.count = 0;
            return string.Format(TipSpecificAttackFull, _name);
        }
        else
        {
            // -1 marks a successful use, in contrast to the 0 set by both refusals.
            icount.count = -1;
            PokemonAbility p = new PokemonAbility();
            p.specificAttack = specificAttack;
            int preValue = pkm.struggling.specificAttack;
            pkm.struggling.AddStruggling(p);
            // The reported gain is the measured difference, not the item's value, so any limit
            // that AddStruggling applies shows up in the message.
            int currValue = pkm.struggling.specificAttack - preValue;
            return string.Format(TipDone, _name, currValue);
        }
    }
}
