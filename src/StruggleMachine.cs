/*
 * Backpack use opens the picker and defers entirely to Panel_Backpack_SelectPanel.UseMachine,
 * returning its message with icount.count set to 0.
 */
using UnityEngine;

/// <summary>
/// There is no Visible data.
/// 机器
/// </summary>
public class StruggleMachine : Item
{
    public float struggleScale = 2f;

    public override void ApplyUsingInPanel(int useAmount)
    {
        Panel_Backpack_SelectPanel.Instance.ShowSelectPokemonPanel(EndSelect);
    }

    private string EndSelect(PokemonData pokeData, ICount icount)
    {
        icount.count = 0;
        bool isUse = false;
        return Panel_Backpack_SelectPanel.Instance.UseMachine(this, ref isUse);
    }
}
