/*
 * Raises a pokemon's health effort value from the backpack: ApplyUsingInPanel remembers the amount
 * and opens pokemon selection, and EndSelect applies the fruits to the picked pokemon.
 * icount.count tells the caller how many were consumed, zero when a cap is already reached.
 */
using Pokemon;

/// <summary>
/// 体力努力值果实：提升精灵的体力努力值（单项上限255，总和上限510）
/// </summary>
public class HPFruit : Item
{
    public int health;

    private int useAmount;

    private static string TipTotalFull { get { return Localization.Get("k5138"); } }
    private static string TipHealthFull { get { return Localization.Get("k5139"); } }
    private static string TipDone { get { return Localization.Get("k5140"); } }

    public override void ApplyUsingInPanel(int useAmount)
    {
        this.useAmount = useAmount;
        Panel_Backpack_SelectPanel.Instance.ShowSelectPokemonPanel(EndSelect);
    }

    private string EndSelect(PokemonData pkm, ICount icount)
    {
        string _name = pkm.GetDatabase().GetName();
        // The total cap is checked before the single-stat cap of 255; either failing consumes
        // nothing.
        if (pkm.struggling.Total() >= PokemonAbility.MaxStrugglingTotal)
        {
            icount.count = 0;
            return string.Format(TipTotalFull, _name);
        }

        if (pkm.struggling.health >= 255)
        {
            icount.count = 0;
            return string.Format(TipHealthFull, _name);
        }

        icount.count = useAmount;
        // Only health is set on this ability delta.
        PokemonAbility p = new PokemonAbility();
        p.health = health * -useAmount;
        int preValue = pkm.struggling.health;
        pkm.struggling.AddStruggling(p);
        // The tip shows the measured change, so it reports what AddStruggling actually applied
        // rather than health times amount.
        int currValue = pkm.struggling.health - preValue;
        return string.Format(TipDone, _name, currValue);
    }
}
