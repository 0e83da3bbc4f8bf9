/*
 * Read-only record of one award waiting to be shown, set once in the constructor, with an action
 * kept beside it.
 */
using System;

/// <summary>
/// 一个待显示的奖励
/// </summary>
public class AwardEntry
{
    public readonly int amount;
    public readonly string icon;
    public readonly string name;
    public readonly Action callback;

    public AwardEntry(int amount, string icon, string name, Action callback)
    {
        this.amount = amount;
        this.icon = icon;
        this.name = name;
        this.callback = callback;
    }
}
