/*
 * Plain data record for one pokemon's entry on the victory screen. LevelUped compares the two
 * levels. ExpRate gives curExp/expMax for a progress bar and returns 0 when expMax is 0 or less,
 * to avoid dividing by zero.
 */
using System.Collections.Generic;

/// <summary>
/// 战斗胜利界面中一只精灵的经验、等级和能力提升
/// </summary>
public class UIInfo
{
    public string pokemonName;
    public string iconName;
    public int oldLevel;
    public int newLevel;
    public int oldExp;
    public int curExp;
    public int expMax;
    public List<ExpInfo> expInfos = new List<ExpInfo>();     //  经历的每个等级的经验上限
    public PokemonAbility abilitiesUp;
    public bool doubleAbilitiesUp;
    public bool doubleExpUp;
    public bool isMaxStruggling;                            //  努力值已满

    public bool LevelUped()
    {
        return newLevel > oldLevel;
    }

    public float ExpRate()
    {
        return expMax > 0 ? (float)curExp / expMax : 0f;
    }
}
