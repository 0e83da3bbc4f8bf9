using Pokemon;

/// <summary>
/// There is no Visible data.
/// 小球
/// </summary>
public class PokemonBall : Item
{ //精灵球的种类
    /// <summary>
    /// Values jump from 3 to 17. Keep the explicit numbers when adding members.
    /// </summary>
    public enum Enums
    {
        Normal = 0,
        Good = 1,
        High = 2,
        Diamond = 3,
        Dream = 17,
        Rainbow = 18,
        Eternal = 19,
        Fate = 20,
        Hunt = 21,
        Overawe = 22,
    }

    public Enums type;
}
