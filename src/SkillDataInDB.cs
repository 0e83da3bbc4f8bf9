/// <summary>
/// 技能表的一行
/// </summary>
[System.Serializable]
public class SkillDataInDB
{
    public int hashId;
    public string nameKey;
    public string descKey;
    public BattleAttribute attribute;
    public DamageType damageType;
    public int power;
    /// <summary>
    /// Maximum uses (PP); SkillData clamps its remaining count to this value.
    /// </summary>
    public int times;

    public string GetIconName()
    {
        return BattleAttributeUtil.GetIconName(attribute);
    }

    public string GetDesc()
    {
        // Description text looked up by its key in the current language.
        return Localization.Get(descKey);
    }
}
