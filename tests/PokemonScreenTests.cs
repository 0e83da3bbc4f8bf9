using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Tests
{
    // Issue 10: the pokemon screens (party menu, details, skills, personal info, animal lock, fusion, eggs, feeding, handbook).
    public class PokemonScreenTests : GameTest
    {
        private static GameData WithPokemons(params int[] ids)
        {
            GameData data = new GameData();
            foreach (int id in ids)
            {
                data.pokemons.Add(PokemonMgr.Instance.GetPokemonDataInDB(id).RandomPokemon(5));
            }
            return data;
        }

        [Fact]
        public void PartyMenuListsTheBagSwapsByDragAndOpensTheDetails()
        {
            EnterWorld(WithPokemons(10031, 10000));
            Run("click btnShow\nwait 1\nclick btnPokemon\nwait 0.5");
            Assert.Equal("pokemon_10031", Label("items/0/labName"));
            Assert.Equal("-", Label("items/2/labName"));

            Run("drag items/0 items/1");
            Assert.Equal(10000, DataManager.I.currData.GetPokemon(0).hashId);
            Assert.Equal("pokemon_10000", Label("items/0/labName"));

            Run("click items/1\nwait 0.5");
            Assert.DoesNotContain("pnl_elves", Show());
            Assert.Equal("pokemon_10031", Label("Panel_Details/root/labName"));
        }

        [Fact]
        public void PartyOfOneIsNotDragged()
        {
            EnterWorld(WithPokemons(10031));
            Run("click btnShow\nwait 1\nclick btnPokemon\nwait 0.5\ndrag items/0 items/1");
            Assert.Equal(10031, DataManager.I.currData.GetPokemon(0).hashId);
            Assert.Equal("pokemon_10031", Label("items/0/labName"));
        }
    }
}
