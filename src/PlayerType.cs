/// <summary>
/// Character choice: Girl is 0 and the default, Boy is 1.
/// </summary>
public enum PlayerType
{
    Girl = 0,
    Boy,
}
