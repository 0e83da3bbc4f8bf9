/// <summary>
/// Item subtype with an empty constructor and no behaviour of its own.
/// </summary>
public class KeyItem3163 : Item
{
    public KeyItem3163()
    { }
}
