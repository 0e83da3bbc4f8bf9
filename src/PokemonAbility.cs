/*
 * Holds six stats, reads them by index, sums them, and adds effort values through Take so that the
 * total is not raised past 510.
 */
using System;

/// <summary>
/// 六项能力值（体力、攻击、防御、特攻、特防、速度），用于能力、努力值、个体值
/// </summary>
public class PokemonAbility
{
    public const int MaxStrugglingTotal = 510;

    public int health;
    public int attack;
    public int defence;
    public int specificAttack;
    public int specificDefence;
    public int speed;

    public PokemonAbility()
    {
    }

    /// <summary>
    /// Any index other than 0–4, including negative ones, returns speed.
    /// </summary>
    public int GetAbilityParam(int index)
    {
        switch (index)
        {
            case 0: return health;
            case 1: return attack;
            case 2: return defence;
            case 3: return specificAttack;
            case 4: return specificDefence;
            default: return speed;
        }
    }

    public int Total()
    {
        return health + attack + defence + specificAttack + specificDefence + speed;
    }

    /// <summary>
    /// 增加努力值，总和不超过 510
    /// </summary>
    public void AddStruggling(PokemonAbility add)
    {
        // Room is spent in stat order. With a total of 500 and 8 attack plus 8 speed to add,
        // attack gets 8, speed gets 2, and the total ends at 510.
        int room = MaxStrugglingTotal - Total();
        health += Take(add.health, ref room);
        attack += Take(add.attack, ref room);
        defence += Take(add.defence, ref room);
        specificAttack += Take(add.specificAttack, ref room);
        specificDefence += Take(add.specificDefence, ref room);
        speed += Take(add.speed, ref room);
    }

    private static int Take(int value, ref int room)
    {
        // A negative room or a negative value yields 0, so a stat never decreases here.
        int taken = Math.Max(0, Math.Min(value, room));
        room -= taken;
        return taken;
    }
}
