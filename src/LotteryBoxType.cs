/// <summary>
/// 许愿盒
/// </summary>
public enum LotteryBoxType
{
	Gold_one = 1,
	Gold_ten = 2,
	Diamond_one = 3,
	Diamond_ten = 4,
}
