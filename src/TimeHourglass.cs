/// <summary>
/// To store the data of TimeHourglass
/// </summary>
public class TimeHourglass : Item
{

}
