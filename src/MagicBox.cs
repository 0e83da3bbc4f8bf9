/// <summary>
/// Item subtype with an empty constructor and no behaviour of its own.
/// </summary>
public class MagicBox : Item
{
    public MagicBox()
    { }
}
