/// <summary>
/// 时空之塔的层数进度
/// </summary>
public class TimeSpaceLayerData
{
    public int maxLayer;
}
