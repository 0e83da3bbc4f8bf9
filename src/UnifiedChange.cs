/*
 * Static helpers: GetGameAreas turns a comma list into area values, and ResetShader does nothing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 通用转换：区域列表的解析；重设材质着色器
/// </summary>
public static class UnifiedChange
{
    /// <summary>
    /// "21,23,25" 形式的区域编号列表
    /// </summary>
    public static List<GameAreaType> GetGameAreas(string areas)
    {
        List<GameAreaType> list = new List<GameAreaType>();
        // Empty entries are skipped, so "21,,23," gives 21 and 23; a non-numeric entry makes
        // Convert.ToInt32 throw a FormatException.
        foreach (string s in areas.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
        {
            list.Add((GameAreaType)Convert.ToInt32(s.Trim()));
        }
        return list;
    }

    /// <summary>
    /// 资源包里的材质要重新指定着色器才能正确显示；这里不渲染，也就没有着色器可换
    /// </summary>
    public static void ResetShader(Transform root)
    {
    }
}
