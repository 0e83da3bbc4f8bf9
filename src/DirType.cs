/// <summary>
/// Horizontal direction: Right is 0, Left 1, and None 2.
/// </summary>
public enum DirType
{
    Right,
    Left,
    None
}
