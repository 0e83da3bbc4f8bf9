using UnityEngine;

public enum FightSceneType
{
    Default = 0,						//	默认全屏
    Wood = 1,							//	森林
    Water = 2,							//	海洋
    Wind = 3,							//	风王峡谷
    Fire = 4,							//	火神山
    City = 5,							//	城市
    Cave = 6,							//	洞穴
    Machine = 7,						//	机械山
    Thunder = 8, 						//	雷鸣城
    Soil = 9, 							//	大地裂谷
    Fighting = 10,						//	尖峰原
    Guanjun = 11,						//	冠军赛
}
