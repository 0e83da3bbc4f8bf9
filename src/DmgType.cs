public enum DmgType 
{
	Physical,	// 物理伤害
	Specific,	// 特殊伤害
	CriticalFailedFromChaos, // 混乱暴击 100 - 50,
	Critical, // 暴击 2 倍伤害
	ForceCritical, // 地狱火、激光炮的必暴
	AttUpDmg, //  恶重推、恶魔吼
	Restraint, // 相克技能
	AttWeak, // 青蛙攻击力减半
	OneHitKill, // 速度比对方5倍必中
	OneHitKillFailed, // 飞行类怪物无效
	ActionAtFirst, // 这个技能先行动
	RemainOneHp, // 免死
	Double, // 双刃火柱 双刀 攻击自己 和对面倍伤
	Burn, // 灼烧攻击
	Poisoning, // 毒攻击
	SkillUp,  // 吼无效
	fixedDmg, // 虚妄
}
