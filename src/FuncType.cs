/// <summary>
/// Explicit codes 0 to 4; None is 0, the default value.
/// </summary>
public enum FuncType
{
    None = 0,
    TalkToNPC = 1,
    DefeatPokemons = 2,
    FightToNPC = 3,
    CollectItems = 4,
}
