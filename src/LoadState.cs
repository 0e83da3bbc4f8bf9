/// <summary>
/// DoNotLoad is -1; the two load states are 0 and 1.
/// </summary>
public enum LoadState
{
	DoNotLoad = -1,
	LoadAndActive = 0,
	LoadAndInactive = 1
}
