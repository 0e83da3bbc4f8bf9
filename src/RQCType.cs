/// <summary>
/// Four kinds, from UIPanel 0 through UITexture 3.
/// </summary>
public enum RQCType
{
    UIPanel,
    Effect,
    Root,
    UITexture,
}
