/// <summary>
/// Controller kinds: None 0 is the default, then SELF, NPC and AI.
/// </summary>
public enum PlayerMode
{
    None = 0,
    SELF,
    NPC,
    AI,
}
