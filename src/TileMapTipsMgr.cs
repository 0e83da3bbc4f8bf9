/*
 * Loads a table of tile tips from the resource "TileMapTips" in Awake. Given a tile and its pair
 * of area types, CheckTips shows the first matching tip's localized text in a confirmation box and
 * reports whether one was shown.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 地图上的提示牌：面前格子有提示时弹出提示框
/// </summary>
public class TileMapTipsMgr : MonoSingleton<TileMapTipsMgr>
{
    [Serializable]
    public class TileTip
    {
        public MapAreaType mapArea;
        public GameAreaType gameArea;
        public int x;
        public int y;
        public string tipsKey;
    }

    public class TileTipsTable : ScriptableObject
    {
        public List<TileTip> tips = new List<TileTip>();
    }

    private TileTipsTable m_Table;

    void Awake()
    {
        m_Table = Resources.Load<TileTipsTable>("TileMapTips");
    }

    /// <summary>
    /// 格子上有提示时显示并返回 true
    /// </summary>
    public bool CheckTips(int x, int y, GameAreaType gameArea, MapAreaType mapArea)
    {
        // If the table resource did not load, no tip is ever shown and the check just returns
        // false.
        if (m_Table == null)
        {
            return false;
        }
        for (int i = 0; i < m_Table.tips.Count; i++)
        {
            TileTip tip = m_Table.tips[i];
            // All four values must match; with several entries for one tile, only the first in
            // list order is shown.
            if (tip.x == x && tip.y == y && tip.gameArea == gameArea && tip.mapArea == mapArea)
            {
                UISingleton<UIConfirmationBox>.Instance.Show(Localization.Get(tip.tipsKey), null);
                return true;
            }
        }
        return false;
    }
}
