/// <summary>
/// Eight directions: four sides 0 to 3, then four corners 4 to 7.
/// </summary>
public enum MaskUVDir
{
    Top = 0,
    Bottom,
    Left,
    Right,
    TopLeft,
    TopRight,
    BottomLeft,
    BottomRight,
}
