/*
 * One reward table row: for a win count, parallel lists of reward ids and amounts.
 */
using System.Collections.Generic;

[System.Serializable]
public class PokemonChoasBattleReward
{
    public int victorycount;
    public List<int> id = new List<int>();
    public List<int> num = new List<int>();
}
