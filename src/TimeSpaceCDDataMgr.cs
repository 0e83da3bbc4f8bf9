/*
 * Asset holding the cool-down rows; TimeSpaceMgr loads it from the resource "TimeSpaceCDDataMgr".
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 时空之门冷却表
/// </summary>
public class TimeSpaceCDDataMgr : ScriptableObject
{
    public List<TimeSpaceCD> database;
}
