/*
 * Plain serializable data with no behaviour of its own.
 */
using System;

/// <summary>
/// 战斗中精灵站位：首位在左右两点间的比例，之后每只的间隔比例
/// </summary>
[Serializable]
public class PositioningNode
{
    public float startPos;
    public float offest;
}
