using System;

/// <summary>
/// 一对传送点：从 (fromArea, fromX, fromY) 传送到 (toArea, toX, toY)
/// </summary>
[Serializable]
public class TPTwain
{
    public GameAreaType fromArea;
    public int fromX;
    public int fromY;
    public GameAreaType toArea;
    public int toX;
    public int toY;
    public RoleDir toDir;
}
