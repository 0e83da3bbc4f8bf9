/*
 * Position is stored as integer x and y within the game area gameArea.
 */
using System;

/// <summary>
/// 可变物体（采集物、可推石头、可击碎岩石等）的位置与种类
/// </summary>
[Serializable]
public class MutableObjData
{
    public int id;
    public MutObjType type;
    public GameAreaType gameArea;
    public int x;
    public int y;
}
