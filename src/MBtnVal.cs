/*
 * Four directional button values, Up 0 through Right 3.
 */
using UnityEngine;

public enum MBtnVal
{
    Up = 0,
    Down = 1,
    Left = 2,
    Right = 3,
}
