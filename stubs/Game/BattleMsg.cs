// Stand-in for the offline battle's message log (the text line under the battle scene), which belongs to the
// battle engine that is not here. It keeps the lines it is given.
using System.Collections.Generic;
using UnityEngine;

public static class BattleMsg
{
    public static readonly List<string> lines = new List<string>();

    public static void Log(string msg)
    {
        lines.Add(msg);
        Debug.Log("BattleMsg: " + msg);
    }
}
