/// <summary>
/// 奖励与提示的管理：把要显示的奖励、文字提示交给奖励界面
/// </summary>
public class GetAwardsManager : MonoSingleton<GetAwardsManager>
{
    public Panel_GetAwards pg { get; set; }

    private Panel_GetAwards Panel
    {
        get
        {
            // Opens the rewards panel on first use or after it was destroyed; Finish runs the
            // callback synchronously, so pg is set before the getter returns.
            if (pg == null)
            {
                GameUIControl.Instance.LoadUINoMaskNP(GameUIType.Panel_GetAwards, g => pg = g.GetComponent<Panel_GetAwards>());
            }
            return pg;
        }
    }

    /// <summary>
    /// 显示一条文字提示
    /// </summary>
    public void SetMallTips(string text)
    {
        Panel.ShowTips(text);
    }

    /// <summary>
    /// 显示一个奖励（已在显示的奖励之后逐个显示）
    /// </summary>
    public void SetAwardsItem(int amount, string icon, string name, int hashId)
    {
        Panel.Show(amount, icon, name, null);
    }
}
