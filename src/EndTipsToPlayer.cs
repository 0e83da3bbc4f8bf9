/// <summary>
/// 通关后给玩家的结束提示
/// </summary>
public class EndTipsToPlayer
{
    private const string EndTipsKey = "k900090";

    /// <summary>
    /// Created on the first access to Instance and reused after that.
    /// </summary>
    private static EndTipsToPlayer _instance;

    public static EndTipsToPlayer Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new EndTipsToPlayer();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Shows a confirmation box with the localized end text; player control comes back only when
    /// the box is confirmed.
    /// </summary>
    public void EndTipsInfoToPlayer()
    {
        UISingleton<UIConfirmationBox>.Instance.Show(Localization.Get(EndTipsKey), () =>
        {
            GameUIControl.Instance.AllowControl();
        });
    }
}
