/// <summary>
/// 音效
/// </summary>
public enum SoundType
{
    /// <summary>
    /// Members take implicit values from 0 in this order, so inserting one renumbers every member
    /// after it.
    /// </summary>
    Click,
    UnClick,
    Sell,
    GameRewarded,
    ArchiveComplete,
    BicycleBell,
    SpecialFlight,
    CenterBolld,
    CaptureSuccess,
    CaptureFailure,
    ReleaseBall,
    EvolveEnd,
    NewPet,
}
