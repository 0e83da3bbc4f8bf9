/// <summary>
/// 加速精灵粉（经验代理，3177/3178）：背包直接处理其使用（Panel_Backpack.UseExpAgentia）
/// </summary>
public class ExpAgentia : Item
{
}
