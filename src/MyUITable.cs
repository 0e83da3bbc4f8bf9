/// <summary>
/// 商城用的表格排列
/// </summary>
public class MyUITable : UITable
{
}
