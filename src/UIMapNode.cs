/*
 * Inspector components hold map-area and button data for other scripts. MapAreaNode can rebuild
 * its game-area list from its description string through a context-menu command.
 */
using UnityEngine;
using System.Collections.Generic;
using DataLoader.Impl;
using DataLoader;

public class MapAreaNode : MonoBehaviour
{
    public MapAreaType mapArea;
    public GameAreaType gameArea;
    public bool showEnter;
    public bool complete = false; //游戏区域阶段性已完成：解锁任务阶段性完成，只是打开锁住的门，和解锁精灵仓库冲突。
    public string areasDes;

    //表格读取后转为枚举值参与逻辑
    public List<GameAreaType> gameAreasList;
    public List<string> dxy;
    public List<string> mapAreaTypeList;
    public List<string> gameAreaTypeList;

    [ContextMenu("GetGameAreas")]
    public void GetGameAreas()
    {
        // Replaces any list set in the inspector with the result parsed from areasDes.
        gameAreasList = UnifiedChange.GetGameAreas(areasDes);
    }
}

public class MoveButtonVal : MonoBehaviour
{
    public MBtnVal btnVal;
}
