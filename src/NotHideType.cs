/// <summary>
/// Conditions numbered 0 to 4; None at 0 is the default.
/// </summary>
public enum NotHideType
{
     None = 0,
     SetFirstPokemon = 1,
     TalkManyTimes = 2,
     AboveLevel = 3,
     FinishedMission = 4
}
