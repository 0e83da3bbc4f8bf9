/// <summary>
/// Five object kinds, from Collect 0 through EventNode 4.
/// </summary>
public enum MutObjType
{
    Collect,
    Task,
    Smash,
    Push,
    EventNode
}
