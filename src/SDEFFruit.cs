/*
 * Raises a pokemon's specificDefence struggling value. It refuses when the struggling total has
 * reached PokemonAbility.MaxStrugglingTotal or the stat is at 255. On success it adds a
 * PokemonAbility holding only specificDefence and reports the actual change.
 */
using Pokemon;

/// <summary>
/// To store the data of SDEFFruit
/// </summary>
public class SDEFFruit : Item
{
    public int specificDefence;

    private static string TipTotalFull { get {return Localization.Get("k5150"); } }
    private static string TipSpecificDefenceFull { get {return Localization.Get("k5151"); } }
    private static string TipDone { get {return Localization.Get("k5152"); } }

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

        if (pkm.struggling.specificDefence >= 255)
        {
            icount.count = 0;
            return string.Format(TipSpecificDefenceFull, _name);
        }
        else
        {
            // On success count is -1, while both refusals set it to 0.
            icount.count = -1;
            PokemonAbility p = new PokemonAbility();
            p.specificDefence = specificDefence;
            int preValue = pkm.struggling.specificDefence;
            pkm.struggling.AddStruggling(p);
            // The gain is taken from the values before and after, so the message matches what
            // AddStruggling really added, not the field specificDefence.
            int currValue = pkm.struggling.specificDefence - preValue;
            return string.Format(TipDone, _name, currValue);
        }
    }
}
