/// <summary>
/// 战千禧的金币果实（3060）：使用后获得 goldUp 金币
/// </summary>
public class GoldFruit : Item
{
    public int goldUp;

    /// <summary>
    /// Stored here because the select panel calls EndSelect later without passing the amount.
    /// </summary>
    private int useAmount;

    public override void ApplyUsingInPanel(int useAmount)
    {
        this.useAmount = useAmount;
        Panel_Backpack_SelectPanel.Instance.ShowSelectPokemonPanel(EndSelect);
    }

    /// <summary>
    /// Consumes the whole chosen amount, marks the gift page, changes gold by goldUp times that
    /// amount and returns the named tip.
    /// </summary>
    private string EndSelect(ICount icount)
    {
        icount.count = useAmount;
        icount.isGiftPage = true;
        DataManager.I.currData.ChangeGold(goldUp * -useAmount);
        return string.Format(Localization.Get("k4009"), GetName());
    }
}
