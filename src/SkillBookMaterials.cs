/// <summary>
/// 技能书材料（3125）
/// </summary>
public class SkillBookMaterials : Item
{
}
