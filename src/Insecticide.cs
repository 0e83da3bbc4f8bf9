/// <summary>
/// 除虫喷雾（3070-3072），地图上驱赶野生精灵的瓶装道具
/// </summary>
public class Insecticide : Item
{
    /// <summary>
    /// Starts as Normal (0); Good and Best are 1 and 2.
    /// </summary>
    public Insecticide.TType tType;

    public enum TType
    {
        Normal = 0,
        Good,
        Best,
    }
}
