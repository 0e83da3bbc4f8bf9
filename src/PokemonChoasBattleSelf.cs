/*
 * Serializable row linking a setting id to a pokemon id and a level.
 */
using System;

/// <summary>
/// 宠物大乱斗中我方可随机到的精灵配置：配置编号、精灵编号、等级
/// </summary>
[Serializable]
public class PokemonChoasBattleSelf
{
    public int id;
    public int pokemonId;
    public int lv;
}
