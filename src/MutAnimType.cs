/// <summary>
/// Five animation kinds, from Cut 0 through Surf 4.
/// </summary>
public enum MutAnimType
{
    Cut,
    Fly,
    Outfire,
	Smash,
    Surf,
}
