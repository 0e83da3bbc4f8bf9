/*
 * Serializable pokemon table row. Its name and description are localization keys resolved on each
 * request, and RandomPokemon builds a new PokemonData of this kind at a given level.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 精灵图鉴表的一行：名字、图片、属性、稀有度、种族值、可学技能
/// </summary>
[Serializable]
public class PokemonDataInDB
{
    public int hashId;
    public string nameKey;
    public string descKey;
    public string handBookId;
    public string icon;
    public string image;
    /// <summary>
    /// Rows default to PkmRare.Rare unless the table sets another value.
    /// </summary>
    public PkmRare rare = PkmRare.Rare;
    public BattleAttribute battleAttribute;
    public PokemonAbility baseAbility = new PokemonAbility();
    public List<int> skills = new List<int>();

    public string GetName()
    {
        return Localization.Get(nameKey);
    }

    public string GetDesc()
    {
        return Localization.Get(descKey);
    }

    public string GetBattleAttributeIconName()
    {
        return BattleAttributeUtil.GetIconName(battleAttribute);
    }

    /// <summary>
    /// 生成一只该种类的 lv 级精灵：随机个体值与性格，带上前四个技能
    /// </summary>
    public PokemonData RandomPokemon(int lv)
    {
        Random random = new Random();
        PokemonData pd = new PokemonData();
        pd.hashId = hashId;
        pd.lv = lv;
        // Next(25) gives 0–24, one of the 25 natures in PokemonTemper.Enums.
        pd.temper = random.Next(25);
        // Each individual value is drawn from 0 to 31.
        pd.individual.health = random.Next(32);
        pd.individual.attack = random.Next(32);
        pd.individual.defence = random.Next(32);
        pd.individual.specificAttack = random.Next(32);
        pd.individual.specificDefence = random.Next(32);
        pd.individual.speed = random.Next(32);
        // Offers the first skills in table order, up to PokemonData.MaxSkills of them, to
        // TryLearnSkill.
        for (int i = 0; i < skills.Count && i < PokemonData.MaxSkills; i++)
        {
            pd.TryLearnSkill(skills[i]);
        }
        pd.ResetHealth();
        return pd;
    }
}
