/// <summary>
/// 孵蛋器（3146），孵化精灵蛋时消耗（Panel_PokemonIncubator）
/// </summary>
public class Incubator : Item
{
    /// <summary>
    /// Enums defines only Normal (0), so every instance starts as Normal.
    /// </summary>
    public Incubator.Enums type;

    public enum Enums
    {
        Normal = 0,
    }
}
