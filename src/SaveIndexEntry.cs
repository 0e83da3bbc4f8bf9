/// <summary>
/// 存档索引里的一项：存档文件名、保存时间、所在区域、存档名
/// </summary>
public class SaveIndexEntry
{
    /// <summary>
    /// File name of the save that this index entry points to.
    /// </summary>
    public string file;
    public string time;
    public string area;
    public string name;
}
