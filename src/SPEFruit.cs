/*
 * Raises a pokemon's speed struggling value. It is refused when the struggling total is at
 * PokemonAbility.MaxStrugglingTotal or speed is at 255. Otherwise it adds a PokemonAbility
 * carrying only speed and reports how much speed changed.
 */
using Pokemon;

/// <summary>
/// To store the data of SPEFruit
/// </summary>
public class SPEFruit : Item
{
    public int speed;

    private static string TipTotalFull { get {return Localization.Get("k5153"); } }
    private static string TipSpeedFull { get {return Localization.Get("k5154"); } }
    private static string TipDone { get {return Localization.Get("k5155"); } }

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

        if (pkm.struggling.speed >= 255)
        {
            icount.count = 0;
            return string.Format(TipSpeedFull, _name);
        }
        else
        {
            // Success sets -1; the refusals above set 0.
            icount.count = -1;
            PokemonAbility p = new PokemonAbility();
            p.speed = speed;
            int preValue = pkm.struggling.speed;
            pkm.struggling.AddStruggling(p);
            // The gain is measured rather than assumed, so it reflects whatever AddStruggling
            // actually applied.
            int currValue = pkm.struggling.speed - preValue;
            return string.Format(TipDone, _name, currValue);
        }
    }
}
