/// <summary>
/// 徽章（3029-3032, 3100, 3102, 3103, 3162, 3176），个人信息界面按id显示
/// </summary>
public class Emblem : Item
{
}
