/// <summary>
/// An Item subtype whose type field has one value, Saodang.
/// </summary>
public class SaodangCard : Item
{
    public Enums type;

    #region definationOfEnum

    public enum Enums
    {
        Saodang = 0
    }

    #endregion
}
