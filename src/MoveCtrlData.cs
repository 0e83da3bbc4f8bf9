/*
 * One leg of a scripted move: direction, step count and time per step.
 */
using System;

/// <summary>
/// 一段移动：方向、格数（负数表示朝方向的反面后退，不转身）、每格用时
/// </summary>
[Serializable]
public class MoveCtrlData
{
    public RoleDir dir;
    public int distance;
    public float speed;

    /// <summary>
    /// Needed explicitly because declaring the three-argument constructor removes the implicit
    /// parameterless one.
    /// </summary>
    public MoveCtrlData()
    {
    }

    public MoveCtrlData(RoleDir dir, int distance, float speed)
    {
        this.dir = dir;
        this.distance = distance;
        this.speed = speed;
    }

    public static RoleDir Opposite(RoleDir dir)
    {
        switch (dir)
        {
            case RoleDir.up:
                return RoleDir.down;
            case RoleDir.down:
                return RoleDir.up;
            case RoleDir.left:
                return RoleDir.right;
            case RoleDir.right:
                return RoleDir.left;
        }
        // Any other value, including nullDir, maps to nullDir.
        return RoleDir.nullDir;
    }
}
