/// <summary>
/// 学习机器。
/// 可以反复使用，有经验获得，但获得经验比较低。
/// </summary>
public class LearnMachine : Item
{
    public float expRateGet = 0.5f;

    public override void ApplyUsingInPanel(int useAmount)
    {
        Panel_Backpack_SelectPanel.Instance.ShowSelectPokemonPanel(EndSelect);
    }

    /// <summary>
    /// Passed to the selection panel as a callback; it zeroes the count and returns the string from
    /// UseMachine, without reading its exhausted flag.
    /// </summary>
    private string EndSelect(PokemonData pokeData, ICount icount)
    {
        icount.count = 0;
        bool isExhausted = false;
        return Panel_Backpack_SelectPanel.Instance.UseMachine(this, ref isExhausted);
    }
}
