using System;

/// <summary>
/// 任务跳转：在区域的格子上触发任务事件 eventId
/// </summary>
[Serializable]
public class TaskEventData
{
    public int eventId;
    public GameAreaType gameArea;
    public int x;
    public int y;
}
