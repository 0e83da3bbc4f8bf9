/*
 * Stores a map's fixed data as ten lists in a ScriptableObject and hands them out by reference.
 * Each Get method assigns this asset's own list instances to the caller's ref variables, so
 * callers share the lists rather than receive copies, and adding to a returned list changes the
 * asset's data. ShallowCopyTo does the same toward another FixedDataMar, so both assets end up
 * pointing at the same ten lists.
 */
using PDEditor.Serialization.Map;
using System.Collections.Generic;
using UnityEngine;

public class FixedDataMar : ScriptableObject
{
    #region  方法
    /// <summary>
    /// The ref parameters' incoming values are never read, only overwritten, so a caller may pass
    /// null or empty lists; a field that is null comes back as null.
    /// </summary>
    public void GetRoleMarData(ref List<MoveCtrlNode> movdatas, ref List<NPCAreaData> areadatas)
    {
        movdatas = moveDatas;
        areadatas = npcAreaDatas;
    }

    /// <summary>
    /// Hands out the three transfer-related lists in one call so a caller gets all of them
    /// together.
    /// </summary>
    public void GetTransferData(ref List<TPTwain> tpdata, ref List<PassCheckNode> chdata, ref List<MSTwain> msdata)
    {
        tpdata = tpTwains;
        chdata = checkNodes;
        msdata = msTwains;
    }

    public void GetTaskEventData(ref List<TaskEventData> tedata)
    {
        tedata = taskEventDatas;
    }

    public void GetMutObjData(ref List<MutableObjData> modata)
    {
        modata = mutObjDatas;
    }


    public void GetFastTravelData(ref List<FastTravelPoint> ftdata)
    {
        ftdata = fastTravelDatas;
    }

	public void GetElvesHeightData(ref List<ElvesHightData> ehdata)
	{
		ehdata = elvesHightDatas;
	}


    public void GetLoadingTextData(ref List<string> lddata)
    {
        lddata = loadingTexKey;
    }
    /// <summary>
    /// 浅表拷贝到另外一个FixedDataMar
    /// </summary>
    /// <param name="fdMar"></param>
    public void ShallowCopyTo(FixedDataMar fdMar)
    {
        // Only references move: after this call, adding to a list through either asset is seen by
        // both, but later assigning a new list to a field of one asset does not affect the other.
        fdMar.moveDatas = moveDatas;
        fdMar.npcAreaDatas = npcAreaDatas;
        fdMar.tpTwains = tpTwains;
        fdMar.checkNodes = checkNodes;
        fdMar.msTwains = msTwains;

        fdMar.taskEventDatas = taskEventDatas;
        fdMar.mutObjDatas = mutObjDatas;

        fdMar.fastTravelDatas = fastTravelDatas;
		fdMar.elvesHightDatas = elvesHightDatas;
        fdMar.loadingTexKey = loadingTexKey;
    }

    #endregion

    #region  属性
    /// <summary>
    /// 角色通行规则相关数据
    /// </summary>
    public List<MoveCtrlNode> moveDatas;
    /// <summary>
    /// NPC区域限制数据
    /// </summary>
    public List<NPCAreaData> npcAreaDatas;

    /// <summary>
    /// 固定地图不可变传送数据
    /// </summary>
    public List<TPTwain> tpTwains;

    /// <summary>
    /// 固定地图不可变判定数据
    /// </summary>
    public List<PassCheckNode> checkNodes;

    /// <summary>
    /// 固定地图不可变传送数据
    /// </summary>
    public List<MSTwain> msTwains;

    /// <summary>
    /// 任务跳转相关数据
    /// </summary>
    public List<TaskEventData> taskEventDatas;

    /// <summary>
    /// 可变物体数据信息
    /// </summary>
    public List<MutableObjData> mutObjDatas;

    /// <summary>
    /// 快速传送点信息
    /// </summary>
    public List<FastTravelPoint> fastTravelDatas;

	/// <summary>
	/// 精灵高度数据信息
	/// </summary>
	public List<ElvesHightData> elvesHightDatas;

    /// <summary>
    /// 世界地图加载界面tips数据
    /// </summary>
    public List<string> loadingTexKey;
    #endregion
}
