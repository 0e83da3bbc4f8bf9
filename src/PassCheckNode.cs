using System;

/// <summary>
/// 通行判定点：在区域的格子上，需持有道具 needItemId 才能通过（-1 表示无需）
/// </summary>
[Serializable]
public class PassCheckNode
{
    public GameAreaType gameArea;
    public int x;
    public int y;
    public int needItemId = -1;
    public string tipsKey;
}
