/// <summary>
/// Five categories: Unknown is 0, then Main, Side, Achievement and Entrustment.
/// </summary>
public enum MainType
{
    Unknown = 0,
    Main,
    Side,
    Achievement,
    Entrustment,
}
