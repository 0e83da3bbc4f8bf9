using System;

/// <summary>
/// 精灵在场景里的显示高度
/// </summary>
[Serializable]
public class ElvesHightData
{
    public int hashId;
    public float height;
}
