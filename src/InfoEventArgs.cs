/*
 * Pairs an event name with an untyped payload as EventArgs; receivers must cast info themselves,
 * and the empty constructor leaves both fields null.
 */
using System;

/// <summary>
/// 游戏事件参数：事件名和附带的数据
/// </summary>
public class InfoEventArgs : EventArgs
{
    public string eventName;
    public object info;

    public InfoEventArgs()
    {
    }

    public InfoEventArgs(string eventName, object info)
    {
        this.eventName = eventName;
        this.info = info;
    }
}
