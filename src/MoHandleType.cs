/// <summary>
/// Eleven handling kinds, from Default 0 through Appear 10.
/// </summary>
public enum MoHandleType
{
	Default = 0,
	SelImg,
	Move,
	Password,
	Lock,
	Disappear,
	ActMission,
	Dialogue,
	PlayEffect,
	Pressure,
	Appear
}
