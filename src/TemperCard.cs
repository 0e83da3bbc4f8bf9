/*
 * Implements an item that sets a creature's temper to one value from toTemper, picking at random
 * when the list holds several. ApplyUsingInPanel stores the amount and opens the select panel with
 * EndSelect as its callback. EndSelect applies the card through UseTemperCard and reports the new
 * temper, or sets icount.count to 0 when the list is null or empty.
 */
using Pokemon;
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// To store the data of TemperCard.
/// 性格卡    
/// </summary>
public class TemperCard : Item
{
    public List<PokemonTemper.Enums> toTemper = new List<PokemonTemper.Enums>();

    private int useAmount;

    public override void ApplyUsingInPanel(int useAmount)
    {
        this.useAmount = useAmount;
        Panel_Backpack_SelectPanel.Instance.ShowSelectPokemonPanel(EndSelect);
    }

    private string EndSelect(PokemonData pokeData, ICount icount)
    {
        if (toTemper != null && toTemper.Count > 0)
        {
            UseTemperCard(pokeData);
            icount.count = useAmount;
            return string.Format(Localization.Get("k8289"), GetName(), pokeData.GetDatabase().GetName(), pokeData.GetTemperName(), pokeData.GetTemperDesc());
        }
        else
        {
            icount.count = 0;
            return Localization.Get("k8290");
        }
    }

    public bool UseTemperCard(PokemonData pokeData)
    {
        if (toTemper.Count > 1)
        {
            // Unity's integer Random.Range excludes max, so with three entries _num is 0, 1 or 2,
            // always a valid index.
            int _num = RandomNum(0, toTemper.Count);
            pokeData.temper = (int)toTemper[_num];
            return true;
        }
        else if (toTemper.Count == 1)
        {
            pokeData.temper = (int)toTemper[0];
            return true;
        }
        else
        {
            Debug.Log("The TemperCard is not exist");
            return false;
        }
    }

    private int RandomNum(int min, int max)
    {
        return UnityEngine.Random.Range(min, max);
    }
}
