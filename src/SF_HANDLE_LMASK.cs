/// <summary>
/// Two handling values: RANGE_ADD_1_7 is 0 and RANGE_CUT_1_7 is 1.
/// </summary>
public enum SF_HANDLE_LMASK
{
	RANGE_ADD_1_7		   = 0,
	RANGE_CUT_1_7
}
