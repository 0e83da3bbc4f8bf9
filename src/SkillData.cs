/// <summary>
/// 精灵掌握的一个技能与剩余次数（PP）
/// </summary>
public class SkillData
{
    /// <summary>
    /// Key into the skill table, looked up through PokemonMgr on every call.
    /// </summary>
    public int hashId;
    public int times;

    public SkillDataInDB GetDatabase()
    {
        return PokemonMgr.Instance.GetSkillDataInDB(hashId);
    }

    public int MaxTimes()
    {
        return GetDatabase().times;
    }

    public int Times()
    {
        return times;
    }

    public bool IsMaxTimes()
    {
        return times >= MaxTimes();
    }

    public void ChangTimes(int delta)
    {
        // Clamps the result to 0..MaxTimes(); e.g. with max 10 and times 8, delta +5 gives 10 and
        // delta -12 gives 0.
        times = System.Math.Max(0, System.Math.Min(MaxTimes(), times + delta));
    }
}
