/*
 * Serializable row linking an AI setting id to a pokemon id and a level.
 */
using System;

/// <summary>
/// 电脑方精灵配置：配置编号、精灵编号、等级
/// </summary>
[Serializable]
public class PokemonAISettings
{
    public int id;
    public int pokemonId;
    public int lv;
}
