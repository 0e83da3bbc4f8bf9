/// <summary>
/// Item subtype whose public type field holds one of two enum kinds.
/// </summary>
public class JiangPai : Item
{
    public JiangPai.Enums type;

    public enum Enums
    {
        Tiaozhan,
        Yousheng,
    }
}
