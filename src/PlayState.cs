/// <summary>
/// Nine player movement states, from idle 0 through swim_idle 8.
/// </summary>
public enum PlayState
{
    idle = 0,
    walk,
    run,
    bicycle_idle,
    bicycle,
    fishing,
    fishing_finish,
    swim,
    swim_idle,
}
