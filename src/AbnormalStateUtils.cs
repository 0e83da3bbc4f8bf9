/// <summary>
/// 异常状态的工具方法
/// </summary>
public static class AbnormalStateUtils
{
    /// <summary>
    /// 异常状态的名字
    /// </summary>
    public static string GetName(AbnormalState state)
    {
        // Each named state has its own localization key.
        switch (state)
        {
            case AbnormalState.Sleep:
                return Localization.Get("k4020");       //睡眠
            case AbnormalState.Poisoning:
                return Localization.Get("k4021");       //中毒
            case AbnormalState.Palsy:
                return Localization.Get("k4022");       //麻痹
            case AbnormalState.Burn:
                return Localization.Get("k4023");       //灼伤
            case AbnormalState.Frozen:
                return Localization.Get("k4024");       //冰冻
            case AbnormalState.Afraid:
                return Localization.Get("k4025");       //害怕
            case AbnormalState.Chaos:
                return Localization.Get("k4026");       //混乱
            case AbnormalState.All:
                return Localization.Get("k4027");       //所有异常
            // None, and any integer cast to AbnormalState outside the listed names, land here and
            // give an empty string, never null.
            default:
                return string.Empty;
        }
    }
}
