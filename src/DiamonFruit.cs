/// <summary>
/// 钻石果实（3061）：使用后获得 diamondUp 钻石
/// </summary>
public class DiamonFruit : Item
{
    public int diamondUp;

    private int useAmount;

    public override void ApplyUsingInPanel(int useAmount)
    {
        this.useAmount = useAmount;
        Panel_Backpack_SelectPanel.Instance.ShowSelectPokemonPanel(EndSelect);
    }

    /// <summary>
    /// Takes no pokemon: it consumes useAmount fruits, marks the count as a gift page and changes
    /// the current save's diamonds before returning the message.
    /// </summary>
    private string EndSelect(ICount icount)
    {
        icount.count = useAmount;
        icount.isGiftPage = true;
        DataManager.I.currData.ChangeDiamond(diamondUp * -useAmount);
        return string.Format(Localization.Get("k4009"), GetName());
    }
}
