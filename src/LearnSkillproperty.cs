/// <summary>
/// 技能学习器：精灵技能配置表结构
/// </summary>
public static class LearnSkillproperty
{
	/// <summary>
	/// Only columns 0, 2 and 9 to 11 get names; the positions in between have none here.
	/// </summary>
	public const int skillItemId = 0;

	public const int SkillProperty = 2;

	public const int SkillLevel = 9;

	public const int SkillIntimacy = 10;

	public const int SkillRarity = 11;
}
