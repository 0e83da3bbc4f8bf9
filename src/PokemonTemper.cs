/// <summary>
/// 精灵性格：每种性格使一项能力 ×1.1、另一项 ×0.9（后五种不变）
/// </summary>
public class PokemonTemper
{
    public enum Enums
    {
        LONELY, BRAVE, ADAMANT, NAUGHTY,    // 攻击+
        BOLD, IMPISH, LAX, RELAXED,         // 防御+
        MODEST, QUIET, RASH, MILD,          // 特攻+
        CALM, GENTIE, SASSY, CAREFUL,       // 特防+
        HASTY, TIMID, JOLLY, NAIVE,         // 速度+
        HARDY, DOCILE, SERIOUS, BASHFUL, QUIRKY,
    }

    // 能力序号：1攻击 2防御 3特攻 4特防 5速度（0为体力，不受性格影响）
    private static readonly int[] Lowered =
    {
        2, 5, 3, 4,
        1, 3, 4, 5,
        1, 5, 4, 2,
        1, 2, 5, 3,
        2, 1, 3, 4,
    };

    private static readonly string[] AbilityNames = { "HP", "ATK", "DEF", "SATK", "SDEF", "SPE" };

    /// <summary>
    /// 性格对第 ability 项能力的倍率
    /// </summary>
    public static float Rate(int temper, int ability)
    {
        // The five neutral natures, 20–24, fall outside Lowered and get 1 for every stat.
        if (temper < 0 || temper >= Lowered.Length)
        {
            return 1f;
        }
        // temper / 4 + 1 gives the raised stat: natures 0–3 raise 1 (attack), 4–7 raise 2, and so
        // on up to 16–19 raising 5 (speed). HP, index 0, is never raised.
        if (temper / 4 + 1 == ability)
        {
            return 1.1f;
        }
        // Example: BRAVE (1) raises attack and Lowered[1] is 5, so speed gets 0.9.
        return Lowered[temper] == ability ? 0.9f : 1f;
    }

    public static string GetDesc(int temper)
    {
        if (temper < 0 || temper >= Lowered.Length)
        {
            return string.Empty;
        }
        // Example: temper 0 gives "ATK+ DEF-"; neutral natures return an empty string.
        return AbilityNames[temper / 4 + 1] + "+ " + AbilityNames[Lowered[temper]] + "-";
    }
}
